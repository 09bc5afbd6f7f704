using System;
using System.Linq;
using Elnovex;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	public class TutorialTests : HostTest
	{
		static readonly InGameTutorialConfig phrases = Resources.Load<InGameTutorialConfig>("InGameTutorialConfig");

		static string Active { get { return SceneManager.GetActiveScene().name; } }
		static InGameTutorialAdapter Tutorial { get { return Object.FindObjectOfType<InGameTutorialAdapter>(); } }
		static PlayerData Saved { get { var pd = new PlayerData(); pd.ReadFromPrefs(); return pd; } }

		string Show() { return host.Run("show"); }

		void Run(params string[] lines)
		{
			foreach (string line in lines) host.Run(line);
		}

		void Until(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds && !done(); t += 0.1f) host.Run("wait 0.1");
			Assert.True(done());
		}

		// The tutorial popup showing the phrase of that step.
		void AssertStep(int step)
		{
			string screen = Show();
			Assert.Contains("popup: Tutorial-Popup", screen);
			Assert.Contains("label body: " + phrases.phrase[step], screen);
		}

		// From the title to area select as a player gets there.
		void OpenAreaSelect()
		{
			StartHost();
			Run("wait 3", "click tap-to-play", "wait 1");
		}

		// The buttons a tap reaches (their collider on): PARENT/NAME of each.
		static string[] Tappable()
		{
			return Object.FindObjectsOfType<UIButton>().Where(b => b.isEnabled && b.GetComponent<BoxCollider>() != null)
				.Select(b => b.transform.parent.name + "/" + b.name).ToArray();
		}

		[Fact]
		public void FirstRunWalksThroughAreaSelectBoostersAndUpgrades()
		{
			OpenAreaSelect();
			AssertStep(0);
			Assert.Contains("label title: Hello \n fANNEatics!", Show());
			Assert.True(Object.FindObjectOfType<MadPanel>().ignoreInput);

			// Step 1: the area arrow, the map open to taps, and a free first booster.
			Run("click button-1", "wait 0.5");
			Assert.Contains("sprite arrow-area(Clone): tutorial-arrow", Show());
			Assert.Equal(new[] { 1, 0 }, Saved.boosterInventory);
			Run("click Default", "wait 1");
			Assert.Equal("PowerUp", Active);
			AssertStep(1);

			// Step 2: only the first booster answers; equipping it leaves only Play, and locks a collider on a root object too.
			BoxCollider loose = new GameObject("loose").AddComponent<BoxCollider>();
			Run("click button-1", "wait 0.5");
			Assert.Contains("sprite arrow-booster(Clone): tutorial-arrow", Show());
			Assert.Equal(new[] { "Booster00/buy" }, Tappable());
			Run("click Booster00/buy");
			Assert.Contains("label equip: EQUIPPED", Show());
			Assert.Contains("sprite arrow-play(Clone): tutorial-arrow", Show());
			Assert.Equal(new[] { "PowerUp/Play" }, Tappable());
			Assert.False(loose.enabled);

			// The in-game tutorial, then the main menu.
			Run("click Play");
			Until(() => Object.FindObjectOfType<GameController>()?.currentState == GameController.GameState.TUTORIAL, 10);
			Run("click hotspot", "wait 2.5", "touch 0.5 0.5", "release", "click hotspot");
			Until(() => GoodPopupManager.instance.currentPopup?.name == "GameOver-Popup", 30);
			Run("wait 0.6", "click button-1", "wait 1");

			// Step 3: back on area select (its copy of the tutorial gone), the swipe; reaching the next stop asks for upgrades.
			Assert.Equal("AreaSelect", Active);
			Assert.Single(Object.FindObjectsOfType<InGameTutorialAdapter>());
			AssertStep(2);
			Run("click button-1", "wait 0.5");
			Assert.Contains("sprite arrow-swipe(Clone): tutorial-arrow", Show());
			Run("touch 0.8 0.5", "touch 0.2 0.5", "release", "wait 0.5");
			AssertStep(3);
			Run("click button-1", "wait 0.5");
			Assert.Contains("sprite arrow-upgrade(Clone): tutorial-arrow", Show());

			// Steps 4-6: the upgrade screen, coins topped up, only The Empress, only OK on its purchase popup.
			Run("click upgrades", "wait 1");
			Assert.Equal("Upgrade", Active);
			AssertStep(4);
			Run("click button-1", "wait 0.5");
			Assert.Equal(500, Saved.coins);
			Assert.Contains("label coins: 500", Show());
			Assert.Contains("sprite arrow-unlock(Clone): tutorial-arrow", Show());
			Assert.Equal(new[] { "UpgradeItem(Clone)/TheEmpress" }, Tappable());
			Run("click TheEmpress", "wait 0.1");
			Assert.Contains("label body: Unlock The Empress power-up for 500 coins?", Show());
			Assert.Equal(new[] { "GenericUseCoins-Popup/button-1" }, Tappable());
			Run("click button-1", "wait 0.5");
			Assert.Equal(1, PlayerPrefs.GetInt("TheEmpress"));
			AssertStep(5);
			Assert.Contains("_Lower/upgrades", Tappable());

			// Step 7: the tutorial ends and area select opens as normal.
			Run("click button-1", "wait 1");
			Assert.Equal("AreaSelect", Active);
			Assert.DoesNotContain("popup:", Show());
			Assert.Null(Tutorial);
			Assert.Equal(1, PlayerPrefs.GetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN));
			Assert.True(Saved.tutorialDone);
			Assert.False(Object.FindObjectOfType<MadPanel>().ignoreInput);

			// A second start shows no tutorial.
			OpenAreaSelect();
			Assert.Equal("AreaSelect", Active);
			Assert.DoesNotContain("popup:", Show());
			Assert.Null(Tutorial);
		}

		[Fact]
		public void FreeBoosterAndCoinsOnlyFillWhatIsMissing()
		{
			foreach (var (boosters, coins, boostersAfter, coinsAfter) in new[] { ("[2,0]", 700, new[] { 2, 0 }, 700), ("[0,3]", 120, new[] { 1, 3 }, 620) })
			{
				StartHost();
				PlayerPrefs.SetString("BoosterInventory", boosters);
				PlayerPrefs.SetInt("Coins", coins);
				Run("wait 3", "click tap-to-play", "wait 1", "click button-1", "wait 0.5");
				Assert.Equal(boostersAfter, Saved.boosterInventory);
				// The unlock step, as its Continue would reach it.
				Tutorial.count = 4;
				Run("call InGameTutorialAdapter.OnButtonCallback 0");
				Assert.Equal(coinsAfter, Saved.coins);
			}
		}

		[Fact]
		public void ClearedSaveStartsTheTutorialAgainWithoutLeftoversWaking()
		{
			StartHost();
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			Run("wait 3", "click tap-to-play", "wait 1");
			Assert.Null(Tutorial);
			// What the debug options' clear data does once the server agrees; the copies area select made are gone.
			PlayerPrefs.DeleteAll();
			Run("click leaderboards", "wait 1", "click area", "wait 1");
			Assert.Equal("AreaSelect", Active);
			AssertStep(0);
		}
	}
}
