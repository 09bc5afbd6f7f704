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
			Engine.RegisterScene("Title", Title);
			Engine.RegisterScene("Loader(AreaSelect)", () => Build.Obj("Loader"));
		}

		/// <summary>The objects that live through every scene (DontDestroyOnLoad).</summary>
		public static void Persistent(HostOptions options)
		{
			Build.Add<PlayerDataAdapter>("PlayerData").gameObject.AddComponent<DontDestroy>();

			GameObject audio = Build.Obj("AudioController");
			audio.AddComponent<AudioController>();
			GameObject analytics = Build.Obj("Analytics");
			analytics.AddComponent<AnalyticsClass>().gaObject = analytics.AddComponent<GoogleAnalyticsV4>();
			Build.Add<BackendController>("BackendController");

			Popups();
			Window();
		}

		/// <summary>The menu shell: the upper bar (coins, gems, costume "!") and the lower bar of screen buttons.</summary>
		static void Window()
		{
			GameObject root = Build.Obj("Window");
			WindowAdapter window = root.AddComponent<WindowAdapter>();
			window.cam = Build.Camera("WindowCamera", root.transform, false);
			window.overlay = Build.Add<UISprite>("overlay", root.transform);
			window.overlay.gameObject.SetActive(false);
			window.upper = Build.Obj("_Upper", root.transform, false);
			window.windowListener = window.upper.AddComponent<WindowListener>();
			window.windowListener.coins = Build.Label("coins", window.upper.transform);
			window.windowListener.gems = Build.Label("gems", window.upper.transform);
			window.windowListener.exclamation = Build.Add<UISprite>("costume-alert", window.upper.transform);
			window.lower = Build.Obj("_Lower", root.transform, false);
			window.button = new[]
			{
				Build.Button("area", window.lower.transform, "AREAS", window, "LoadAreaSelect"),
				Build.Button("upgrades", window.lower.transform, "UPGRADES", window, "LoadUpgrade"),
				Build.Button("costumes", window.lower.transform, "COSTUMES", window, "LoadCostume"),
				Build.Button("bulletin", window.lower.transform, "BULLETIN", window, "LoadBulletin"),
			};
			foreach (UIButton button in window.button) button.gameObject.AddComponent<UISprite>();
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
