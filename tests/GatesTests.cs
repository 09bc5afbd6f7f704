/*
 * Runs the game in a host against a local subscription server to check the mystery box, the
 * subscription gates, the bulletin and the debug options. ServerTest's Until steps the game in
 * 0.05 s frames with a 5 ms real sleep between them until a condition holds, and AreaSelect loads
 * area select and waits on its flow's PlayMaker state. Tests drive the game with host commands or
 * direct calls, wait with Until, and check the screen text, component fields, PlayerPrefs and the
 * server's records. SubscriptionAccount, SubscriptionSettings.Instance and Server are reached
 * through their types rather than a host, so some tests restore them in finally blocks.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using DarkTonic.MasterAudio;
using Elnovex;
using Facebook.Unity;
using ShockUI;
using Subscription;
using Subscription.ClientModels;
using Subscription.Tools;
using SubscriptionServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Code = Subscription.ClientModels.GetSubscriptionStatusResult.StatusCode;

namespace Tests
{
	/// <summary>Waits on the loopback server: frames with real time to answer, until done.</summary>
	public abstract class ServerTest : HostTest
	{
		/// <summary>
		/// Checks done before each frame and gives up after about seconds / 0.05 frames of game
		/// time, 400 for the default 20 s. The final assert calls done once more, so a timeout
		/// fails the test instead of returning quietly.
		/// </summary>
		protected void Until(Func<bool> done, float seconds = 20)
		{
			for (float t = 0; t < seconds && !done(); t += 0.05f)
			{
				Thread.Sleep(5);
				host.Run("wait 0.05");
			}
			Assert.True(done());
		}

		/// <summary>
		/// Reads the active state of the PlayMaker FSM on the object named subscription-flow; with
		/// no such object the GetComponent call throws rather than giving null.
		/// </summary>
		protected string FlowState { get { return host.Find("subscription-flow").GetComponent<PlayMakerFSM>().Fsm.ActiveStateName; } }

		/// <summary>Area select, once its subscription flow has reached the state given.</summary>
		protected void AreaSelect(string state = null)
		{
			host.Run("load Loader(AreaSelect)");
			// With no state given it waits only for the flow object; with one, also for the flow
			// to reach it, e.g. AreaSelect("Register") returns once the FSM sits in Register.
			Until(() => host.Find("SubscriptionFlow") != null && (state == null || FlowState == state));
			host.Run("wait 0.05");
		}
	}

	/// <summary>The mystery box, the subscription gates, bulletin and debug options.</summary>
	public class GatesTests : ServerTest
	{
		/// <summary>
		/// Looked up afresh on every read, so it is null until a GameController exists.
		/// </summary>
		static GameController Game { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
		/// <summary>
		/// The popup of the notification manager singleton; tests poll it to learn when the mystery
		/// box popup is up.
		/// </summary>
		static ShockNotification ShockPopup { get { return Singleton<ShockNotificationManager>.Instance.popup; } }
		/// <summary>
		/// True while any ShockNotification whose name starts with Loading exists: the cover that
		/// Submit and Option wait out.
		/// </summary>
		static bool Covered { get { return UnityEngine.Object.FindObjectsOfType<ShockNotification>().Any(n => n.name.StartsWith("Loading")); } }

		void Play()
		{
			StartHost();
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			host.Run("load Loading Default");
			// Game is checked for null first, as it is looked up on each poll and absent until the
			// game scene is up.
			Until(() => Game != null && Game.currentState == GameController.GameState.GAME);
		}

		Texture BulletinImage()
		{
			host.Run("click bulletin");
			UITexture image = null;
			// The lambda assigns image on each poll, so when Until returns it holds the found
			// UITexture with its texture loaded.
			Until(() => (image = host.Find("bulletin-image")?.GetComponent<UITexture>()) != null && image.mainTexture != null);
			return image.mainTexture;
		}

		string Submit(string number)
		{
			host.Run("type MobileNumber " + number);
			host.Run("click submit");
			// The submit raises the loading cover; waiting until it goes makes the returned screen
			// text show the submit's result.
			Until(() => !Covered);
			return host.Run("show");
		}

		void Option(string name)
		{
			// Calls the SROptions method of that name by reflection on the current instance; the
			// cover must already be up when the call returns, and the helper then waits for it to
			// go.
			typeof(SROptions).GetMethod(name).Invoke(SROptions.Current, null);
			Assert.True(Covered);
			Until(() => !Covered);
		}

		GetSubscriptionStatusResult Status()
		{
			GetSubscriptionStatusResult result = null;
			// Passes no request; the success callback stores the result and the error callback
			// throws with the error's value instead.
			SubscriptionClientAPI.GetSubscriptionStatus(null, r => result = r, e => throw new Exception(e.Error.Value));
			Until(() => result != null);
			return result;
		}

		void OpenBox()
		{
			// A frame for the box's FSM to start, as a player's tap comes after the popup shows.
			host.Run("wait 0.05");
			host.Run("click tap");
			// The box opens once the server has answered whether the number won a real-world prize.
			Until(() => ShockPopup.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName == "Opened" && host.Find("ok") != null, 5);
		}

		[Fact]
		public void ACollectedMysteryBoxOpensAfterTheRunAndClosingCreditsItsPrize()
		{
			Play();
			// Places a mystery box at the character's position so it is collected straight away.
			Game.bubblePool.Spawn("MysteryBox").position = CharacterBehavior.Instance.transform.position;
			Until(() => ShockPopup != null);
			GameObject shine = ShockPopup.transform.Find("Container/Shine").gameObject;
			Assert.False(shine.activeSelf);
			PlayerData pd = Game.pd;
			// items is the total of all booster and multiplier counts; coins is the saved coins
			// plus the run's coins from the HUD label, e.g. 200 saved and a label of 35 give 235,
			// what the prefs should hold after the run before any prize.
			int items = pd.boosterInventory.Sum() + pd.multiplierInventory.Sum(), coins = pd.coins + int.Parse(Game.totalCoinsLabel.text);
			OpenBox();
			Assert.Contains(MasterAudio.PlayedSounds, s => s.StartsWith("vo_mysterybox_open"));
			Assert.True(shine.activeSelf);
			string message = host.Find("reward-message").GetComponent<UILabel>().text;
			Assert.StartsWith("You have won", message);
			host.Run("click ok");
			bool gold = message.EndsWith("gold");
			// A gold prize leaves the items as they were and adds 50 to 149 saved coins; any other
			// prize adds exactly one item and no coins.
			Assert.Equal(items + (gold ? 0 : 1), pd.boosterInventory.Sum() + pd.multiplierInventory.Sum());
			Assert.InRange(PlayerPrefs.GetInt("Coins") - coins, gold ? 50 : 0, gold ? 149 : 0);
			// After ok the game over popup must follow within 2 s.
			Until(() => GoodPopupManager.instance.currentPopup?.name.StartsWith("GameOver") == true, 2);
		}

		[Fact]
		public void APrizeTheServerOffersShowsWhenTheBoxIsTapped()
		{
			Play();
			// The cached number is the one the box asks the server about; GivePrize makes the
			// server offer a prize for it.
			SubscriptionAccount.cachedMobileNumber = "09170000104";
			Server.GivePrize("09170000104", "Phone");
			Game.bubblePool.Spawn("MysteryBox").position = CharacterBehavior.Instance.transform.position;
			Until(() => ShockPopup != null);
			OpenBox();
			Assert.Equal("You have won a real world prize! Wait for text", host.Find("reward-message").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheBoxPicksByWeightCreditsEachPrizeAndAfterAPauseQuitLeadsToAreaSelect()
		{
			InGameRewardConfig config = Resources.Load<InGameRewardConfig>("InGameRewardConfig");
			// A seeded draw: the bands hold by the weights, never by chance.
			typeof(WeightedRandomizer<InGameRewardEntryData>).GetField("_random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(7));
			var drawn = Enumerable.Range(0, 4000).GroupBy(_ => config.GetReward().id).ToDictionary(g => g.Key, g => g.Count());
			// Each entry's count must lie within 32 to 48 draws per unit of weight; an entry never
			// drawn has no key, so the lookup throws.
			config.rewards.ForEach(r => Assert.InRange(drawn[r.id], r.weight * 32, r.weight * 48));

			Play();
			// A box is awarded, then pause and its button-1 end the run; the box popup must appear
			// within 2 s.
			Game.GetMysteryBox();
			host.Run("click pause");
			host.Run("click button-1");
			Until(() => ShockPopup != null, 2);
			MysteryBoxAdapterBase box = ShockPopup.GetComponent<MysteryBoxAdapterBase>();
			// The private field holding the reward the box picked, read after each draw.
			FieldInfo picked = typeof(MysteryBoxAdapterBase).GetField("inGameReward", BindingFlags.NonPublic | BindingFlags.Instance);
			PlayerData pd = Game.pd;
			var seen = new System.Collections.Generic.HashSet<string>();
			// Draws until all five rewards have been seen, at most 300 times.
			for (int i = 0; i < 300 && seen.Count < 5; i++)
			{
				int coins = pd.coins;
				var items = pd.boosterInventory.Concat(pd.multiplierInventory).ToList();
				// Calls the real-world answer handler with no prize, which has the box pick an
				// in-game reward; OnInGameReward then credits it.
				box.OnLoadedRealWorldReward(false, null);
				string id = ((InGameRewardEntryData)picked.GetValue(box)).id;
				box.OnInGameReward();
				// The four item ids in the order of the joined booster and multiplier counts, e.g.
				// Multiplierx15 gives slot 2, so the third count must grow by one; Gold is not
				// listed, gives -1, and no count may change.
				int slot = Array.IndexOf(new[] { "Boost5Sec", "Boost8Sec", "Multiplierx15", "Multiplierx20" }, id);
				Assert.Equal(items.Select((n, k) => k == slot ? n + 1 : n), pd.boosterInventory.Concat(pd.multiplierInventory));
				Assert.InRange(pd.coins - coins, id == "Gold" ? 50 : 0, id == "Gold" ? 149 : 0);
				seen.Add(id);
			}
			Assert.Equal(5, seen.Count);
			// The coins credited in the loop are saved to prefs as well.
			Assert.Equal(pd.coins, PlayerPrefs.GetInt("Coins"));

			OpenBox();
			host.Run("click ok");
			host.Run("wait 0.1");
			Assert.Equal("AreaSelect", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void TheRegisterGateTakesANumberAndTheBulletinShowsWithItsAlert()
		{
			StartHost();
			AreaSelect("Register");
			Assert.Contains("label heading: REGISTER", host.Run("show"));
			// A seven-digit number is rejected in the form and no number is cached.
			Assert.Contains("label form-status: Please enter a complete 11-digit mobile number.", Submit("0917123"));
			Assert.Equal("", SubscriptionAccount.cachedMobileNumber);
			// A full number leaves the register heading, and the server records a code sent to it.
			Assert.DoesNotContain("label heading: REGISTER", Submit("09170000101"));
			Assert.NotNull(Server.CodeSentTo("09170000101"));
			Assert.Equal("09170000101", SubscriptionAccount.cachedMobileNumber);
			Until(() => FlowState == "Facebook");
			Assert.True(SubscriptionAccount.IsFreshBulletin);
			// Logging in to Facebook moves the flow from Facebook to Done.
			FB.LogInWithReadPermissions();
			host.Run("wait 0.1");
			Assert.Equal("Done", FlowState);

			host.Run("click upgrades");
			Until(() => SceneManager.GetActiveScene().name == "Upgrade");
			// The alert shows while the bulletin is fresh; opening the bulletin loads the server's
			// image instead of the default and clears the alert.
			Assert.Contains("sprite bulletin-alert", host.Run("show"));
			Assert.NotEqual("default-bulletin", BulletinImage().name);
			Assert.DoesNotContain("bulletin-alert", host.Run("show"));
			host.Run("click bulletin-link");
			Assert.Contains("OpenURL: " + Server.BulletinLink, host.Log);
		}

		[Fact]
		public void TheFlowSwitchesBySettingsAndLocationAndTheRegisterGateReportsServerErrors()
		{
			// Without the network no request leaves: the location stays unknown, the flow is the offline one.
			SubscriptionAccount.Location = string.Empty;
			// A host made by hand with Offline set, on the same prefs file; StartHost below
			// replaces it, and Dispose checks only the last host's log.
			host = new Host.GameHost(new Host.HostOptions { PrefsPath = prefsPath, Offline = true });
			host.Start();
			AreaSelect();
			Assert.True(host.Find("offline-flow") != null && host.Find("subscription-flow") == null);
			Assert.Equal(string.Empty, SubscriptionAccount.Location);

			StartHost();
			try
			{
				// Disabled subscriptions in the Philippines, or enabled ones in Japan, both give
				// the offline flow.
				foreach ((bool enabled, string location) in new[] { (false, "Philippines"), (true, "Japan") })
				{
					SubscriptionSettings.Instance.IsEnabled = enabled;
					SubscriptionAccount.Location = location;
					AreaSelect();
					Assert.True(host.Find("offline-flow") != null && host.Find("subscription-flow") == null);
				}
			}
			finally
			{
				// Restored even when an assertion fails, as these settings are shared with later
				// tests.
				SubscriptionSettings.Instance.IsEnabled = true;
				SubscriptionAccount.Location = "Philippines";
			}
			AreaSelect("Register");
			// A number with another prefix is turned down as an unsupported network.
			Assert.Contains("label form-status: Sorry, your mobile network is not supported yet.", Submit("08170000102"));
			// With the server stopped the submit cannot connect; finally starts it again for later
			// tests.
			Server.Stop();
			try
			{
				Assert.Contains("label form-status: Could not reach the server (WWW Error). Please try again.", Submit("09170000102"));
			}
			finally
			{
				Server.Start();
			}
			// After both failures the flow is still at Register.
			Assert.Equal("Register", FlowState);
		}

		[Fact]
		public void ARegisteredPlayerPassesAndABulletinIsFreshOnlyWhenItChanges()
		{
			StartHost();
			SubscriptionAccount.IsRegistered = true;
			// The server's bulletin values, put back in finally.
			string link = Server.BulletinLink, image = Server.BulletinImage;
			try
			{
				// Each visit's check: a new link, the same again (seen meanwhile), another.
				foreach (bool fresh in new[] { true, false, true })
				{
					// Appends /new on a fresh visit so the link differs from the last one;
					// otherwise it stays as the last visit saw it.
					Server.BulletinLink += fresh ? "/new" : "";
					// Cleared before each visit so the assertion reads this visit's check only.
					SubscriptionAccount.IsFreshBulletin = false;
					AreaSelect("Facebook");
					Assert.Equal(fresh, SubscriptionAccount.IsFreshBulletin);
					// A registered player passes the register gate without its popup.
					Assert.Null(ShockPopup);
				}
				// With no server image the bulletin falls back to the default texture.
				Server.BulletinImage = null;
				Assert.Equal("default-bulletin", BulletinImage().name);
			}
			finally
			{
				Server.BulletinLink = link;
				Server.BulletinImage = image;
			}
		}

		[Fact]
		public void TheStatusResultAndTheDebugOptionsReachTheServer()
		{
			StartHost();
			const string min = "09170000103";
			// The number the options and the status request work on.
			SubscriptionAccount.cachedMobileNumber = min;
			// Each option covers the screen until the server answers it.
			Option("Subscribe");
			Option("Unsubscribe");
			// The status result reads the server's code as the game's.
			Server.Subscribe(min, lowLoad: true);
			// A subscription with low load comes back as INSUFFICIENT_LOAD.
			Assert.Equal(Code.INSUFFICIENT_LOAD, Status().Status);

			Option("SaveDataToServer");
			Assert.Contains("\"gems\":19", Server.SaveOf(min));
			Option("ClearData");
			// ClearData removes the server's save and the locally kept mobile number.
			Assert.Null(Server.SaveOf(min));
			Assert.False(PlayerPrefs.HasKey("Subscription.MobileNumber"));
		}
	}
}
