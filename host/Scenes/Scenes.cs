using DarkTonic.MasterAudio;
using Elnovex;
using PathologicalGames;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The scenes and persistent objects, each made with only the objects and fields its scripts use.
	/// </summary>
	public static partial class Scenes
	{
		public static void Register(HostOptions options)
		{
			// The first scene holds the objects that live on through every scene.
			Engine.RegisterScene("Title", () =>
			{
				Persistent(options);
				PopupLayer();
				Title();
			});
			RegisterMenus(options);
			RegisterGame(options);
			RegisterShops(options);
			RegisterSubscription(options);
			RegisterLeaderboards(options);
			RegisterDemos(options);
			RegisterGates(options);
		}

		// Each part of the game registers its scenes and adds its persistent objects in its own file.
		static partial void RegisterMenus(HostOptions options);
		static partial void RegisterGame(HostOptions options);
		static partial void RegisterShops(HostOptions options);
		static partial void RegisterSubscription(HostOptions options);
		static partial void RegisterLeaderboards(HostOptions options);
		static partial void RegisterDemos(HostOptions options);
		static partial void RegisterGates(HostOptions options);
		static partial void PersistentSubscription(HostOptions options);
		static partial void PersistentTutorial(HostOptions options);
		static partial void PersistentLeaderboards(HostOptions options);
		static partial void PersistentGates(HostOptions options);

		/// <summary>The objects that live through every scene (DontDestroyOnLoad).</summary>
		public static void Persistent(HostOptions options)
		{
			GameObject audio = Build.Obj("AudioController");
			audio.AddComponent<AudioController>();
			GameObject analytics = Build.Obj("Analytics");
			analytics.AddComponent<AnalyticsClass>().gaObject = analytics.AddComponent<GoogleAnalyticsV4>();
			Build.Add<BackendController>("BackendController");

			Popups();
			Playlist();
			PersistentSubscription(options);
			PersistentTutorial(options);
			PersistentLeaderboards(options);
			PersistentGates(options);
		}

		public static void Title()
		{
			Build.Camera("Main Camera");
			GameObject root = Build.Obj("TitleScene");
			TitleSceneController title = root.AddComponent<TitleSceneController>();
			title.tapToPlay = Build.Obj("tap-to-play", root.transform, false);
			Build.Label("tap-to-play-label", title.tapToPlay.transform, "TAP TO PLAY");
			title.easyTouchTigger = root.AddComponent<EasyTouchTrigger>();
			title.easyTouchTigger.enabled = false;
			title.easyTouchTigger.AddReceiver(root, "TapToPlay");
			title.sceneName = "Loader(AreaSelect)";
			title.timeDelay = 2f;
			title.voTitleScreen = "VO_Title";
			title.anneAnimator = Build.Add<Animator>("Anne", root.transform);
		}
	}
}
