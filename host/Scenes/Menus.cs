using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterMenus(HostOptions options)
		{
			Engine.RegisterScene("Loader(AreaSelect)", () => Build.Obj("Loader"));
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
	}
}
