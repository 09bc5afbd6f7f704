/*
 * Runs whole games through the host's text commands and checks game state between the steps. Play
 * resets the random seed, clears the tweaker's settings file, writes the given PlayerPrefs and
 * loads a run, by way of area select unless the first run is still due. Until polls a condition in
 * 0.1-second waits and then asserts it, so a condition that never comes fails the test where it is
 * awaited. The static properties look up live objects on every read and so follow whichever scene
 * is loaded. Each test starts its own host, through Play or StartHost, and mixes host commands
 * with direct calls on game objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using Elnovex;
using Host;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class RunTests : HostTest
	{
		// Application.persistentDataPath, where the tweaker keeps charsettings.txt; each run starts without one.
		static readonly string dataPath = Path.Combine(Path.GetTempPath(), "run-tests-data");

		/// <summary>
		/// FindObjectOfType yields null until a GameController exists, so Game stays null while the
		/// run scene is still loading; Play and the loading-screen test wait on exactly that.
		/// </summary>
		static GameController Game { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
		static CharacterBehavior Player { get { return CharacterBehavior.Instance; } }
		/// <summary>
		/// Null both when no popup is open and when one is, so tests compare names such as
		/// "GameOver-Popup" or check for null to see a popup close.
		/// </summary>
		static string Popup { get { GoodPopupWindow p = GoodPopupManager.instance.currentPopup; return p == null ? null : p.name; } }
		/// <summary>
		/// Keeps the order of activeIcons, and the tests compare whole sequences, so the order in
		/// which icons appear is part of what they check.
		/// </summary>
		static List<TimerIcon.TimerIconType> Icons { get { return Game.tim.activeIcons.Select(i => i.iconType).ToList(); } }

		// Starts a run in the area as its level icon would; ints and floats go to PlayerPrefs first.
		GameController Play(string area, bool firstRunDone = true, params (string key, object value)[] prefs)
		{
			StartHost();
			// A seed whose runs collect no mystery box (its opening is another job).
			UnityEngine.Random.InitState(1);
			// File.Delete does not throw for a missing file but does for a missing folder, so the
			// folder is created first; a fresh temp folder works on the first run.
			Directory.CreateDirectory(dataPath);
			File.Delete(Path.Combine(dataPath, "charsettings.txt"));
			// The engine's data path then points at the folder just cleared, where the tweaker
			// writes its settings file.
			Engine.DataPath = dataPath;
			// Left unset when firstRunDone is false, which is how the tutorial test gets the
			// in-game tutorial.
			if (firstRunDone) PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			foreach (var p in prefs)
			{
				// Dispatches on the boxed type: ("Gems", 3) goes to SetInt, ("BoostTime", 5f) to
				// SetFloat and ("HighScores", "[50,0,0,0]") to SetString; a value of any other
				// type fails at the string cast.
				if (p.value is int i) PlayerPrefs.SetInt(p.key, i);
				else if (p.value is float f) PlayerPrefs.SetFloat(p.key, f);
				else PlayerPrefs.SetString(p.key, (string)p.value);
			}
			// A player comes to a run from area select, where the menu shell and the player data start.
			if (firstRunDone)
			{
				host.Run("load Loader(AreaSelect)");
				// Gives area select half a second to start before the run scene is requested.
				host.Run("wait 0.5");
			}
			host.Run("load Loading " + area);
			// Allows one second for the controller to appear; since Until asserts, a run that does
			// not load fails the test here.
			Until(() => Game != null, 1);
			return Game;
		}

		/// <summary>
		/// Checks done before every 0.1-second wait and once more after the loop, so a condition
		/// met on the last wait still passes; seconds = 1 gives at most about ten waits.
		/// </summary>
		void Until(Func<bool> done, float seconds = 20)
		{
			for (float t = 0; t < seconds && !done(); t += 0.1f) host.Run("wait 0.1");
			Assert.True(done());
		}

		/// <summary>
		/// Uses the 20-second default, long enough to get through the countdown into the GAME
		/// state.
		/// </summary>
		void UntilPlaying() { Until(() => Game.currentState == GameController.GameState.GAME); }

		// A finger at world x (the camera shows 9 units across).
		void Touch(float x) { host.Run(FormattableString.Invariant($"touch {0.5f + x / 9f} 0.5")); }

		[Fact]
		public void RunCountsDownBurstsCollectsAndEndsWithTheResults()
		{
			// The countdown label is read straight after the load, before any wait.
			Play("Default");
			Assert.Contains("label countdown-label: 3", host.Run("show"));
			UntilPlaying();
			// Before any touch the score stands at 50, the same value the high-score test relies
			// on.
			Until(() => Game.scoreLabel.text == "50");
			// Takes the coin with the lowest y and touches at its x to collect it.
			Coin coin = UnityEngine.Object.FindObjectsOfType<Coin>().OrderBy(c => c.transform.position.y).First();
			Touch(coin.transform.position.x);
			Until(() => Game.totalCoinsLabel.text != "0");
			// Lifting the finger lets the run end, which brings up the game-over popup.
			host.Run("release");
			Until(() => Popup == "GameOver-Popup");
			string score = Game.scoreLabel.text, screen = host.Run("show");
			Assert.Contains("label score: " + score, screen);
			Assert.Contains("label high-score: " + score, screen);
			// The coins collected during the run are banked into the Coins pref.
			Assert.Equal(Game.totalCoinsLabel.text, PlayerPrefs.GetInt("Coins").ToString());
			// The saved high-score list holds this score first and zeros in its other three
			// places.
			Assert.Equal("[" + score + ",0,0,0]", PlayerPrefs.GetString("HighScores"));

			// button-0 on the game-over popup moves on to a scene whose name contains PowerUp.
			host.Run("click button-0");
			host.Run("wait 0.1");
			Assert.Contains("PowerUp", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void QueuedBoostStartsInEmpressAndPickupsStartTheirPowerUps()
		{
			// A 5-second boost is queued and each of the three power-ups is at level 1.
			Play("Default", true, ("BoostTime", 5f), ("MagneticBag", 1), ("KaChing", 1), ("PartyTime", 1));
			UntilPlaying();
			Assert.Equal(CharacterBehavior.CharacterState.FORCE_EMPRESS, Player.charState);
			Assert.Equal(new[] { TimerIcon.TimerIconType.BOOSTER_1 }, Icons);
			// The boost lasts 5 seconds, so up to 6 seconds are allowed for the player to return
			// to NORMAL and its icon to clear.
			Until(() => Player.charState == CharacterBehavior.CharacterState.NORMAL, 6);
			Assert.Empty(Icons);

			foreach (PowerupPickup.PowerupType type in new[] { PowerupPickup.PowerupType.MAGNET, PowerupPickup.PowerupType.KACHING, PowerupPickup.PowerupType.PARTY })
			{
				// Each pickup is spawned from the bubble pool on top of the player; within 0.05 s
				// it must be collected and deactivated.
				PowerupPickup pickup = Game.bubblePool.Spawn("PowerupPickup").GetComponent<PowerupPickup>();
				pickup.SetType(type);
				pickup.transform.position = Player.transform.position;
				host.Run("wait 0.05");
				Assert.False(pickup.gameObject.activeSelf);
			}
			Assert.True(Game.isMagnetActive && Game.isKachinging && Game.isPartying);
			// The icons appear in the order the pickups were collected.
			Assert.Equal(new[] { TimerIcon.TimerIconType.MAGNET, TimerIcon.TimerIconType.KACHING, TimerIcon.TimerIconType.PARTY }, Icons);
			Aura aura = Player.GetComponent<FXController>().aura;
			aura.ActivateAura();
			Assert.True(aura.ownSprite.enabled);
			// Ka-ching: a new coin is worth the next type (5), and the magnet pulls it in.
			int before = int.Parse(Game.totalCoinsLabel.text);
			Coin coin = Game.bubblePool.Spawn("Coin").GetComponent<Coin>();
			coin.gameController = Game;
			coin.SetOriginalCoinType(0);
			coin.UpgradeCoin(1);
			coin.transform.position = Player.transform.position + new Vector3(2, 2, 0);
			Until(() => !coin.gameObject.activeSelf, 1);
			Assert.Equal(before + 5, int.Parse(Game.totalCoinsLabel.text));
			// The magnet (5 s at level 1) runs out first and its icon goes; its aura blinks before.
			string shown = "";
			// Records the aura sprite as "1" or "0" on each 0.1-second poll; a "01" in the record
			// means the sprite was off and then back on, that is, it blinked before the magnet
			// ended within 6 seconds.
			Until(() => { shown += aura.ownSprite.enabled ? "1" : "0"; return !Game.isMagnetActive; }, 6);
			Assert.Contains("01", shown);
			Assert.DoesNotContain(TimerIcon.TimerIconType.MAGNET, Icons);
		}

		[Fact]
		public void PauseFreezesResumeCountsDownFocusPausesQuitBanksCoins()
		{
			Play("Default");
			UntilPlaying();
			// Lets the player move before pausing, so the frozen position can be compared.
			host.Run("wait 0.3");
			host.Run("click pause");
			Assert.Equal("Pause-Popup", Popup);
			Vector3 at = Player.transform.position;
			host.Run("wait 1");
			// A second of game time passes while paused and the position must not change.
			Assert.Equal(at, Player.transform.position);

			// button-0 resumes, but through a countdown: a second later it shows 2 and the player
			// is still held.
			host.Run("click button-0");
			host.Run("wait 1");
			Assert.Contains("label countdown: 2", host.Run("show"));
			Assert.Equal(at, Player.transform.position);
			// Up to 3 seconds for the countdown popup to close; 0.1 s after it closes the player
			// must have moved.
			Until(() => Popup == null, 3);
			host.Run("wait 0.1");
			Assert.NotEqual(at, Player.transform.position);

			// Adds 7 coins that only a quit banks, so the Coins pref reading 7 shows the quit
			// saved them.
			Game.AddCoin(7);
			// Losing focus alone brings up the pause popup.
			host.Run("focus false");
			Assert.Equal("Pause-Popup", Popup);
			// button-1 on the pause popup quits to area select.
			host.Run("click button-1");
			host.Run("wait 0.1");
			Assert.Equal(7, PlayerPrefs.GetInt("Coins"));
			Assert.Contains("AreaSelect", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void ContinueCostsOneGemThenTwoAndDecliningEndsTheRun()
		{
			// Three gems: enough for the first continue (1) but not, after paying it, also the
			// second (2).
			Play("Default", true, ("Gems", 3));
			Until(() => Popup == "Continue-Popup");
			Assert.Contains("label body: USE 1 TO KEEP PLAYING?", host.Run("show"));
			// button-1 accepts, so 3 gems become 2.
			host.Run("click button-1");
			Assert.Equal(2, PlayerPrefs.GetInt("Gems"));
			UntilPlaying();
			// A continued run restarts in the forced empress state.
			Assert.Equal(CharacterBehavior.CharacterState.FORCE_EMPRESS, Player.charState);

			Until(() => Popup == "Continue-Popup");
			Assert.Contains("label body: USE 2 TO KEEP PLAYING?", host.Run("show"));
			// button-0 declines; the run ends and the gems stay at 2.
			host.Run("click button-0");
			Until(() => Popup == "GameOver-Popup", 1);
			Assert.Equal(2, PlayerPrefs.GetInt("Gems"));
		}

		[Fact]
		public void FirstRunLeadsThroughTheTutorialAndPointsAtTheMainMenu()
		{
			// firstRunDone false leaves the first-run flag unset, so the run opens in the
			// tutorial.
			Play("Default", false);
			Until(() => Game.IsGameInTutorial() && Game.currentState == GameController.GameState.TUTORIAL);
			Assert.Contains("label instructions: Tap the bubble to jump on it.", host.Run("show"));
			host.Run("click hotspot");
			Until(() => host.Run("show").Contains("Tap to go on."), 3);
			Assert.Equal("50", Game.scoreLabel.text);
			// The tap the "Tap to go on." prompt asks for.
			host.Run("touch 0.5 0.5");
			host.Run("release");
			Assert.Contains("label instructions: Tap the next bubble, then get ready!", host.Run("show"));
			host.Run("click hotspot");
			Assert.Contains("label countdown-label: 3", host.Run("show"));
			Until(() => !Game.IsGameInTutorial(), 6);
			// After the tutorial the score reads 100.
			Assert.Equal("100", Game.scoreLabel.text);

			Until(() => Popup == "GameOver-Popup");
			// Waits 0.6 s for the game-over popup's buttons to settle before reading them.
			host.Run("wait 0.6");
			Assert.False(GoodPopupManager.instance.currentPopup.Buttons[0].isEnabled);
			// The second button sits at the main-menu hotspot, so the tutorial points the player
			// there while the first button is disabled.
			Assert.Equal(GoodPopupManager.instance.currentPopup.Buttons[1].transform.position, host.Find("hotspot-main-menu").transform.position);
		}

		[Fact]
		public void TweakerPausesShowsAppliesAndKeepsThePlayersValues()
		{
			Play("Default");
			host.Run("wait 0.1");
			string file = Path.Combine(dataPath, "charsettings.txt");
			// The settings file is written when the run starts; its second field is the force the
			// tweaker shows as 9.
			Assert.Equal("1|9|0.8|14|8", File.ReadAllText(file));
			host.Run("call TweakerController.OpenTweaker");
			// Opening the tweaker stops time, and closing it restores the time scale to 1.
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("input force: 9", host.Run("show"));
			host.Run("type force 12");
			host.Run("click tweaker-close");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(12, Player.forceValue);
			// Closing applies the typed value to the player and writes it back into the same field
			// of the file.
			Assert.Equal("1|12|0.8|14|8", File.ReadAllText(file));

			// On the reload the player gets 12 again, read from the file that Play cleared only
			// before the first load.
			host.Run("load Loading Default");
			host.Run("wait 0.1");
			Assert.Equal(12, Player.forceValue);
		}

		[Fact]
		public void ScoreRoundsUpTheNextAreaUnlocksAtItsPointsAndTheLastHasNone()
		{
			GameController game = Play("Default", true, ("ScoreMultiplier", 1.5f));
			UntilPlaying();
			// With multiplier 1.5, adding 5 gives 7.5, which the label shows rounded up as 8.
			game.UpdateScore(5);
			Assert.Equal("8", game.scoreLabel.text);
			// Stops one point short of what unlocks Safari: it is still locked here and unlocks
			// after the single point added next.
			game.UpdateScore(3327);
			Assert.True(MadLevelProfile.IsLocked("Safari"));
			game.UpdateScore(1);
			Assert.False(MadLevelProfile.IsLocked("Safari"));
			// Unlocking the next area plays the unlock animator's enter state.
			Assert.True(game.unlockAnimator.GetCurrentAnimatorStateInfo(0).IsName("enter"));

			// Market Aisle has no next area, so even a million points do not start the enter
			// state.
			game = Play("Market Aisle");
			UntilPlaying();
			game.UpdateScore(1000000);
			Assert.False(game.unlockAnimator.GetCurrentAnimatorStateInfo(0).IsName("enter"));
		}

		[Fact]
		public void HighScoreIsSavedAndCalledNewOnATieButNotBelow()
		{
			// The run without a touch scores 50.
			foreach (string saved in new[] { "[50,0,0,0]", "[60,0,0,0]" })
			{
				Play("Default", true, ("HighScores", saved));
				// Clears the sound record so that only this run's sounds are checked.
				MasterAudio.PlayedSounds.Clear();
				Until(() => Popup == "GameOver-Popup");
				Assert.Equal("50", Game.scoreLabel.text);
				Assert.Equal(saved, PlayerPrefs.GetString("HighScores"));
				// A score of 50 equal to the saved 50 counts as new and plays the voice line;
				// against 60 it does not, and the saved list is left unchanged in both cases.
				Assert.Equal(saved == "[50,0,0,0]", MasterAudio.PlayedSounds.Contains("vo_new_high_score"));
			}
		}

		[Fact]
		public void PowerUpListAndDurationsFollowTheUpgradeLevels()
		{
			GameController game = Play("Default", true, ("KaChing", 1), ("MagneticBag", 2), ("PartyTime", 9));
			host.Run("wait 0.1");
			List<PowerupPickup.PowerupType> list = game.GetAvailablePowerups();
			// The list holds 20 entries: 4 ka-ching, 9 magnet, 4 party and 3 NONE.
			Assert.Equal(20, list.Count);
			Assert.Equal(4, list.Count(t => t == PowerupPickup.PowerupType.KACHING));
			Assert.Equal(9, list.Count(t => t == PowerupPickup.PowerupType.MAGNET));
			Assert.Equal(4, list.Count(t => t == PowerupPickup.PowerupType.PARTY));
			Assert.Equal(3, list.Count(t => t == PowerupPickup.PowerupType.NONE));
			// The level indexes the duration table, held to its last entry.
			Assert.Equal(new[] { 8f, 6f, 13f }, new[] { game.kachingDuration, game.magnetDuration, game.partyDuration });
		}

		[Fact]
		public void SectorsComeFromTheAreasTiers()
		{
			// Each area's tiers pick its sectors; the expected names are listed in order.
			foreach (var (area, sectors) in new[] { ("Safari", "Scene1_1_Default Scene1_2_Default Scene1_3 Scene2_1"), ("Market Aisle", "Scene1_3 Scene2_1 Scene2_2 Scene2_3") })
			{
				GameController game = Play(area);
				host.Run("wait 0.1");
				// availableSectors is private, so it is read by reflection; the field name must
				// match exactly.
				var chosen = (List<Sector>)typeof(GameController).GetField("availableSectors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
				Assert.Equal(sectors, string.Join(" ", chosen.Select(s => s.name)));
			}

			// A range past 9 takes its own indexes, not the one-digit prefab that 10 starts with.
			StartHost();
			// Replaces the sector setup as soon as the Game scene loads, so that this run's
			// sectors come from a single tier running from 2 to 10.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == "Game") Game.sectSetup = new[] { new SectorSetup { name = "Default", tiers = new[] { new SectorTierSetup { startIdx = 2, endIdx = 10 } } } };
			};
			host.Run("load Loading Default");
			Until(() => Game != null, 1);
			host.Run("wait 0.1");
			var tiers = (List<Sector>)typeof(GameController).GetField("availableSectors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game);
			// Indexes 2 to 10 give exactly these two sectors.
			Assert.Equal("Scene1_2_Default Scene1_3", string.Join(" ", tiers.Select(s => s.name)));
		}

		[Fact]
		public void TheLoadingScreenMayEndBeforeTheGameHasLoaded()
		{
			StartHost();
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			host.Run("load Loading Default");
			// Straight after the load the game scene is not there yet.
			Assert.Null(Game);
			// Ends the loading screen early; the game must still load within a second and show its
			// stats group.
			UnityEngine.Object.FindObjectOfType<Loader>().CallGameStart();
			Until(() => Game != null, 1);
			host.Run("wait 0.1");
			Assert.True(Game.gameStatsGroup.activeSelf);
		}

		[Fact]
		public void APhasingBubbleWithoutAControllerFadesOnTheFramesTime()
		{
			StartHost();
			// A bare Bubble with only a MeshRenderer and no GameController in the scene.
			Bubble bubble = new GameObject("Bubble").AddComponent<Bubble>();
			bubble.meshRender = bubble.gameObject.AddComponent<MeshRenderer>();
			bubble.isPhasing = true;
			host.Run("wait 0.5");
			// Precision 1 compares to one decimal place, so the scale after half a second must
			// round to 0.6.
			Assert.Equal(0.6f, bubble.transform.localScale.x, 1);
		}
	}
}
