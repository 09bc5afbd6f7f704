/*
 * Checks area select and its menu bar through the host: switching screens, the coin and gem
 * labels, the quit dialog, buying a locked area with gems, the settings toggles, the how-to-play
 * pages and SceneLoader groups. OpenAreaSelect starts a fresh host, writes any prefs the test asks
 * for, then passes the title screen; called twice in one test it restarts on the same prefs file,
 * which is how saved state is checked. Static helpers read the active scene, a bar button's
 * enabled flag, an area's shown high score and the costume alert.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Host;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class MenuTests : HostTest
	{
		// From the title to area select, as a player gets there; the first run is over unless asked.
		void OpenAreaSelect(bool firstRunDone = true, int? gems = null, string highScores = null)
		{
			StartHost();
			// The key at 1 marks the first run done; EscapeDoesNothingOnTheFirstRun leaves it
			// unset.
			if (firstRunDone) PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			if (gems != null) PlayerPrefs.SetInt("Gems", gems.Value);
			if (highScores != null) PlayerPrefs.SetString("HighScores", highScores);
			// Time for the title screen before its tap-to-play button is clicked.
			host.Run("wait 2.5");
			host.Run("click tap-to-play");
			host.Run("wait 0.5");
		}

		static string Active { get { return SceneManager.GetActiveScene().name; } }

		/// <summary>
		/// Throws if no object has that name, so it is used only on screens with the bar.
		/// </summary>
		static bool Enabled(string button) { return GameObject.Find(button).GetComponent<UIButton>().isEnabled; }

		static string HighScore(string area)
		{
			// The last object named after the area that has a MadLevelIcon; its first
			// shown-when-unlocked object holds the score text.
			return Engine.AllObjects.Last(g => g.name == area && g.GetComponent<MadLevelIcon>() != null).GetComponent<MadLevelIcon>().showWhenLevelUnlocked[0].GetComponent<MadText>().text;
		}

		static bool CostumeAlert { get { return GameObject.Find("costume-alert").GetComponent<UISprite>().enabled; } }

		[Fact]
		public void BarSwitchesScreensThroughTheirLoadersAndKeepsCoinsAndGemsCurrent()
		{
			OpenAreaSelect();
			Assert.Equal("AreaSelect", Active);
			Assert.Null(Object.FindObjectOfType<SceneLoader>());
			string screen = host.Run("show");
			// The bar's own screen button is disabled; the newline after upgrades makes sure no
			// (disabled) follows it.
			Assert.Contains("button area (disabled)", screen);
			Assert.Contains("button upgrades\n", screen);
			Assert.Contains("label gems: 0", screen);

			// Gems and coins added through the adapter appear in the bar at once.
			host.Run("call PlayerDataAdapter.AddGems 7");
			host.Run("call PlayerDataAdapter.AddCoins 120");
			screen = host.Run("show");
			Assert.Contains("label gems: 7", screen);
			Assert.Contains("label coins: 120", screen);

			host.Run("click leaderboards");
			host.Run("wait 0.5");
			Assert.Equal("Leaderboards", Active);
			// Away from area select every bar button is enabled.
			Assert.True(Enabled("area") && Enabled("upgrades") && Enabled("costumes") && Enabled("bulletin"));

			host.Run("click area");
			host.Run("wait 0.5");
			Assert.Equal("AreaSelect", Active);
			Assert.False(Enabled("area"));

			// Escape asks to quit; button-1 dismisses the dialog and button-0 quits.
			host.Run("key Escape");
			screen = host.Run("show");
			Assert.Contains("popup: Generic-2Button", screen);
			Assert.Contains("label body: Quit game?", screen);
			host.Run("click button-1");
			host.Run("wait 0.5");
			Assert.DoesNotContain("popup:", host.Run("show"));
			host.Run("key Escape");
			Assert.Contains("the game quit", host.Run("click button-0"));
		}

		[Fact]
		public void EscapeDoesNothingOnTheFirstRun()
		{
			OpenAreaSelect(firstRunDone: false);
			host.Run("key Escape");
			Assert.DoesNotContain("Quit game?", host.Run("show"));
		}

		[Fact]
		public void LockedAreaIsBoughtWithGemsAndAnOpenOneLoadsItsPowerUpScreen()
		{
			// 25 gems, and saved high scores with 1200 first, which shows on Default.
			OpenAreaSelect(gems: 25, highScores: "[1200,0,0,0]");
			Assert.Equal("1200", HighScore("Default"));
			Assert.False(CostumeAlert);

			host.Run("click Safari");
			string screen = host.Run("show");
			Assert.Contains("popup: Unlock-Popup", screen);
			Assert.Contains("label title: SAFARI", screen);
			Assert.Contains("label body: Earn 5,000 pts. at\n Cityscape \nto unlock or", screen);
			Assert.Contains("label button-1-label: 10", screen);
			host.Run("click button-1");
			host.Run("wait 0.5");

			Assert.False(MadLevelProfile.IsLocked("Safari"));
			// The unlock costs the 10 on its button: 25 - 10 = 15.
			Assert.Equal(15, PlayerPrefs.GetInt("Gems"));
			Assert.Contains("Safari", PlayerPrefs.GetString("UnlockedLevels"));
			screen = host.Run("show");
			Assert.Contains("label gems: 15", screen);
			Assert.DoesNotContain("popup:", screen);
			// Two open areas, one costume: a costume is due.
			Assert.True(CostumeAlert);

			host.Run("click Safari");
			host.Run("wait 0.5");
			Assert.Contains("scenes: Loader(PowerUp)", host.Run("show"));
			// The area name reaches the power-up loader through MadLevel.arguments.
			Assert.Equal("Safari", MadLevel.arguments);
			Assert.False(GameObject.Find("Window").transform.Find("_Lower").gameObject.activeSelf);

			// The lock state and the gems survive a restart; the next area is still locked.
			OpenAreaSelect();
			Assert.Contains("label gems: 15", host.Run("show"));
			Assert.False(MadLevelProfile.IsLocked("Safari"));
			Assert.True(MadLevelProfile.IsLocked("Bon Voyage"));
			Assert.Equal("0", HighScore("Safari"));
		}

		[Fact]
		public void UnlockNeedsTheWholePriceAndTheMapIgnoresInputUnderAPopup()
		{
			// 19 gems leave Bon Voyage's buy button disabled and one more enables it, so its price
			// is 20.
			OpenAreaSelect(gems: 19);
			host.Run("click Bon Voyage");
			Assert.Contains("button button-1 (disabled)", host.Run("show"));
			// The map ignores input while the popup is up and takes it again once it is closed.
			Assert.True(Object.FindObjectOfType<MadPanel>().ignoreInput);
			host.Run("click button-0");
			host.Run("wait 0.5");
			Assert.False(Object.FindObjectOfType<MadPanel>().ignoreInput);

			host.Run("call PlayerDataAdapter.AddGems 1");
			host.Run("click Bon Voyage");
			Assert.Contains("button button-1\n", host.Run("show"));
			// Showing the enabled offer does not unlock the area.
			Assert.True(MadLevelProfile.IsLocked("Bon Voyage"));
		}

		[Fact]
		public void SettingsTogglesAreAppliedAndKeptAndHowToPlayPagesStep()
		{
			OpenAreaSelect();
			host.Run("click settings");
			Assert.Contains("popup: Settings-Popup", host.Run("show"));
			host.Run("toggle sfx");
			host.Run("toggle bgm");
			// The sfx toggle mutes the mixer and the bgm toggle drops the playlist volume to 0;
			// toggled back it returns to 0.3.
			Assert.True(MasterAudio.MixerMuted);
			Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
			host.Run("click button-0");
			host.Run("wait 0.5");

			// A restart applies the kept settings again, and so does each screen's AudioAdapter.
			MasterAudio.MixerMuted = false;
			MasterAudio.PlaylistMasterVolume = 1;
			OpenAreaSelect();
			Assert.True(MasterAudio.MixerMuted);
			Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
			host.Run("click settings");
			host.Run("toggle bgm");
			Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);

			// Unmuted by hand so the HowToPlay screen's AudioAdapter must mute it again.
			MasterAudio.MixerMuted = false;
			host.Run("click button-1");
			host.Run("wait 0.5");
			Assert.Equal("HowToPlay", Active);
			Assert.True(MasterAudio.MixerMuted);
			string screen = host.Run("show");
			Assert.DoesNotContain("popup:", screen);
			Assert.Contains("label instruction: Touch and hold", screen);
			Assert.Contains("button next", screen);
			Assert.DoesNotContain("button previous", screen);
			// Three steps from the first page reach the last, which has no next button: four
			// pages.
			host.Run("click next");
			host.Run("click next");
			host.Run("click next");
			screen = host.Run("show");
			Assert.Contains("label instruction: Don't fall!", screen);
			Assert.DoesNotContain("button next", screen);
			host.Run("click previous");
			Assert.Contains("button next", host.Run("show"));

			host.Run("click back");
			host.Run("wait 0.5");
			Assert.Equal("AreaSelect", Active);
		}

		[Fact]
		public void ALoaderGroupUnloadsAsItSaysAndUnloadAllEndsOnTheSceneNamed()
		{
			StartHost();
			// A Marker scene that makes an object named marker each time it loads.
			Engine.RegisterScene("Marker", () => new GameObject("marker"));
			SceneLoadAction load = new SceneLoadAction { mode = SceneLoadAction.Mode.Load, sceneName = "Marker" };
			SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
			// One group that loads Marker, unloads it and loads it again; after it runs a single
			// Marker is open beside Title.
			loader.sceneActionGroups = new List<SceneLoaderGroup> { new SceneLoaderGroup { actions = new List<SceneLoadAction>
				{ load, new SceneLoadAction { mode = SceneLoadAction.Mode.Unload, sceneName = "Marker" }, load } } };
			host.Run("wait 0.5");
			Assert.Equal(new[] { "Title", "Marker" }, SceneManager.GetAllScenes().Select(s => s.name));

			GameObject marker = GameObject.Find("marker");
			// UnloadAll destroys the old marker object, which Unity's equality then reports as
			// null, and ends with Marker loaded again.
			loader.UnloadAll("Marker");
			host.Run("wait 0.5");
			Assert.True(marker == null);
			Assert.Equal(new[] { "Title", "Marker" }, SceneManager.GetAllScenes().Select(s => s.name));
		}
	}
}
