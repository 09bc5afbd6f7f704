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
		}

		/// <summary>GoodPopupManager with its decors and the "Popup" pool of popup prefabs.</summary>
		static void Popups()
		{
			GameObject root = Build.Obj("PopupManager");
			root.AddComponent<DontDestroy>();
			root.AddComponent<UIPanel>();
			GoodPopupManager manager = root.AddComponent<GoodPopupManager>();
			Build.Set(manager, "despawnDelay", 0.2f);
			Build.Set(manager, "overlay", Build.Obj("overlay", root.transform, false));
			SpawnPool pool = Build.Add<SpawnPool>("Popup", root.transform);
			pool.poolName = "Popup";
			pool.AddPrefab(Window<GoodPopupWindow>("Generic-2Button", 2).transform);
		}

		/// <summary>A window popup prefab: title, body and buttons whose first child holds the label.</summary>
		static T Window<T>(string name, int buttons) where T : GoodPopupWindow
		{
			GameObject go = Build.Obj(name);
			T popup = go.AddComponent<T>();
			Build.Set(popup, "titleLabel", Build.Label("title", go.transform));
			Build.Set(popup, "bodyLabel", Build.Label("body", go.transform));
			for (int i = 0; i < buttons; i++) Build.Button("button-" + i, go.transform);
			Engine.AsPrefab(go);
			return popup;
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
