using System.Collections.Generic;
using DarkTonic.MasterAudio;
using MadLevelManager;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The areas of the level map, in icon order (PlayerData.levels keeps the same order).</summary>
		public static readonly string[] Areas = { "Default", "Safari", "Bon Voyage", "Market Aisle" };

		/// <summary>The screens opened through a Loader(...) scene: the bar's, the level icons' and how to play.</summary>
		static readonly string[] Screens = { "AreaSelect", "PowerUp", "Upgrade", "Costume", "Leaderboards", "HowToPlay", "Bulletin" };

		static partial void RegisterMenus(HostOptions options)
		{
			foreach (string screen in Screens)
			{
				Engine.RegisterScene("Loader(" + screen + ")", () => LoaderScene(screen));
			}
			Screen("AreaSelect", AreaSelect);
			Screen("HowToPlay", HowToPlay);

			// Mad Level Manager's active configuration (a project asset): each area opens the power-up screen with its name.
			var config = new MadLevelConfiguration();
			foreach (string area in Areas)
			{
				config.levels.Add(new MadLevelConfiguration.Level { name = area, sceneName = "Loader(PowerUp)", arguments = area, lockedByDefault = area != "Default" });
			}
			MadLevel.activeConfiguration = config;
		}

		/// <summary>A loader scene: its SceneLoader's one group loads the screen additively and makes it the active scene.</summary>
		public static void LoaderScene(string screen)
		{
			SceneLoader loader = Build.Add<SceneLoader>("SceneLoader");
			var load = new SceneLoadAction { mode = SceneLoadAction.Mode.Load, sceneName = screen, isActiveScene = true };
			loader.sceneActionGroups = new List<SceneLoaderGroup> { new SceneLoaderGroup { actions = new List<SceneLoadAction> { load } } };
			Build.Add<SceneLoaderListener>("SceneLoaderListener");
		}

		/// <summary>The menu shell with the player data: the upper bar (coins, gems, costume "!", settings, leaderboards) and the lower bar of screen buttons.</summary>
		static WindowAdapter Window()
		{
			GameObject root = Build.Obj("Window");
			WindowAdapter window = root.AddComponent<WindowAdapter>();
			// The player data lives with the bars it refreshes (its Start finds their listener).
			root.AddComponent<PlayerDataAdapter>();
			// ProfileAdapter reaches the listener as a component of the object named "Window".
			window.windowListener = root.AddComponent<WindowListener>();
			window.cam = Build.Camera("WindowCamera", root.transform, false);
			window.overlay = Build.Add<UISprite>("overlay", root.transform);
			// The menu tutorial's overlay, named so that `show` lists it while it is up.
			window.overlay.spriteName = "tutorial-overlay";
			window.overlay.gameObject.SetActive(false);
			window.upper = Build.Obj("_Upper", root.transform, false);
			Transform upper = window.upper.transform;
			window.windowListener.coins = Build.Label("coins", upper);
			window.windowListener.gems = Build.Label("gems", upper);
			window.windowListener.exclamation = Build.Add<UISprite>("costume-alert", upper);
			window.windowListener.exclamation.spriteName = "exclamation";
			Build.Button("settings", upper, "SETTINGS", window.upper.AddComponent<SettingsAdapter>(), "Settings");
			Build.Button("leaderboards", upper, "LEADERBOARDS", window.upper.AddComponent<LeaderboardAdapter>(), "Leaderboard");
			window.lower = Build.Obj("_Lower", root.transform, false);
			window.button = new[]
			{
				Build.Button("area", window.lower.transform, "AREAS", window, "LoadAreaSelect"),
				Build.Button("upgrades", window.lower.transform, "UPGRADES", window, "LoadUpgrade"),
				Build.Button("costumes", window.lower.transform, "COSTUMES", window, "LoadCostume"),
				Build.Button("bulletin", window.lower.transform, "BULLETIN", window, "LoadBulletin"),
			};
			foreach (UIButton button in window.button) button.gameObject.AddComponent<UISprite>();
			BulletinAlert(root, window.button[3]);
			return window;
		}

		// MasterAudio's playlist controller, kept across scenes (the menus and the run look it up by name).
		static void Playlist()
		{
			Build.Add<PlaylistController>("PlaylistController").gameObject.AddComponent<DontDestroy>();
		}

		/// <summary>The level map: an icon per area (its high score shown when open), the map panel and its drag stop.</summary>
		public static void AreaSelect()
		{
			// The menu shell is kept from the first area select on; a reloaded copy destroys itself.
			WindowAdapter window = Window();
			// ProfileAdapter finds the adapter by this name.
			GameObject root = Build.Obj("AreaSelectAdapter");
			root.AddComponent<AudioAdapter>();
			MadLevelAdapter map = root.AddComponent<MadLevelAdapter>();
			map.panel = Build.Add<MadPanel>("MadPanel");
			map.madDrag = map.panel.gameObject.AddComponent<MadDragStopDraggable>();
			map.madDrag.dragStops = 2;
			MadLevelGridLayout layout = Build.Add<MadLevelGridLayout>("Grid Layout", map.panel.transform);
			foreach (string area in Areas)
			{
				// The sprite named like its icon is made first, so the icon is the newest object of that name (what `click` taps).
				MadSprite art = Build.Add<MadSprite>(area);
				art.enabled = false;
				MadLevelIcon icon = Build.Add<MadLevelIcon>(area, layout.transform);
				art.transform.SetParent(icon.transform, false);
				// The cloud save finds the high score by this name.
				icon.showWhenLevelUnlocked.Add(Build.Add<MadText>("highscore-value", icon.transform).gameObject);
			}
			AreaSelectAdapter adapter = root.AddComponent<AreaSelectAdapter>();
			adapter.areaSelect = Resources.Load<AreaConfig>("AreaConfig");
			adapter.madLayout = layout;
			// The first-run tutorial (host/Scenes/Tutorial.cs).
			Tutorial(window);
			SubscriptionGates();
		}

		/// <summary>The how-to-play pages with next/previous arrows and the way back to area select.</summary>
		public static void HowToPlay()
		{
			GameObject root = Build.Obj("HowToPlay");
			root.AddComponent<AudioAdapter>();
			HowToPlayDisplay display = root.AddComponent<HowToPlayDisplay>();
			display.tutorialSprite = Build.Add<UISprite>("page", root.transform);
			display.tutorialInstruction = Build.Label("instruction", root.transform);
			HowToPlayConfigDisplay pages = root.AddComponent<HowToPlayConfigDisplay>();
			pages.config = Resources.Load<HowToPlayConfig>("HowToPlayConfig");
			pages.display = display;
			display.next = Build.Button("next", root.transform, "NEXT", pages, "Next");
			display.previous = Build.Button("previous", root.transform, "PREVIOUS", pages, "Previous");
			Build.Button("back", root.transform, "BACK", root.AddComponent<HowToPlayAdapter>(), "ReturnToAreaSelect");
		}
	}
}
