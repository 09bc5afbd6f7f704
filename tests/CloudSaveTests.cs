using System.Linq;
using Host;
using MadLevelManager;
using Newtonsoft.Json.Linq;
using Subscription;
using SubscriptionServer;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The cloud save applied on area select, PlayerData's export and the inventory groups.</summary>
	public class CloudSaveTests : ServerTest
	{
		static MadLevelIcon Icon(string area)
		{
			return UnityEngine.Object.FindObjectsOfType<MadLevelIcon>().Single(i => i.name == area);
		}

		[Fact]
		public void ASaveOnTheServerIsAppliedOnAFreshInstallsAreaSelect()
		{
			StartHost();
			const string min = "09170000201";
			SubscriptionAccount.cachedMobileNumber = min;
			// The save is uploaded while the first install's prefs still exist; only once the
			// server holds it are the prefs wiped, standing for a new phone.
			host.Run("call SROptions.SaveDataToServer");
			Until(() => Server.SaveOf(min) != null);

			// Another phone: a fresh install registers the same number.
			PlayerPrefs.DeleteAll();
			host.Run("load Loader(AreaSelect)");
			Until(() => host.Find("MobileNumber") != null);
			host.Run("type MobileNumber " + min);
			host.Run("click submit");
			// The save has been applied once the gems pref reads 19; the labels are read after a
			// short wait.
			Until(() => PlayerPrefs.GetInt("Gems") == 19);
			host.Run("wait 0.1");
			string screen = host.Run("show");
			Assert.Contains("label gems: 19", screen);
			Assert.Contains("label highscore-value: 3350", screen);
			Assert.DoesNotContain("popup: Tutorial-Popup", screen);
			Assert.True(PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN));
			Assert.Null(UnityEngine.Object.FindObjectOfType<InGameTutorialAdapter>());
			foreach (string area in Scenes.Areas)
			{
				Assert.False(MadLevelProfile.IsLocked(area));
				Assert.True(Icon(area).transform.Find(area).GetComponent<MadSprite>().enabled);
			}

			// The export has the save's shape and every value the save gave.
			var pd = new PlayerData();
			pd.ReadFromPrefs();
			// Property names are compared as ordered sequences, so the export must list the same
			// keys in the same order as the save.
			Assert.Equal(JObject.Parse(Server.SaveOf(min)).Properties().Select(p => p.Name), JObject.Parse(pd.Export()).Properties().Select(p => p.Name));
			// Importing the server's save and exporting it again must give the same text as
			// exporting what the prefs now hold.
			Assert.Equal(pd.Import(Server.SaveOf(min)).Export(), pd.Export());
		}

		[Fact]
		public void TheImportKeepsListsAlignedAndStopsOnceTheFirstRunIsOver()
		{
			StartHost();
			SubscriptionAccount.cachedMobileNumber = "09170000202";
			bool stored = false;
			// The save travels with a status check; the callback only flags that the answer came
			// back, and the third argument is null.
			SubscriptionClientAPI.GetSubscriptionStatus("{\"coins\":40,\"costumes\":[\"Default\",\"Safari\"],\"unlockedLevels\":[\"Default\",\"Safari\"],\"highScores\":[100,200,0,0]}", r => stored = true, null);
			Until(() => stored);

			AreaSelect("Facebook");
			Assert.Equal(40, PlayerPrefs.GetInt("Coins"));
			Assert.Equal("[\"Default\",\"Safari\"]", PlayerPrefs.GetString("Costumes"));
			Assert.False(MadLevelProfile.IsLocked("Safari"));
			Assert.True(MadLevelProfile.IsLocked("Bon Voyage"));
			// High scores pair with unlocked levels by index: 100 goes to Default and 200 goes to
			// Safari.
			Assert.Equal(new[] { "100", "200" }, new[] { "Default", "Safari" }.Select(a => Icon(a).transform.Find("highscore-value").GetComponent<MadText>().text));
			// The save had no finished tutorial: the first run goes on.
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<InGameTutorialAdapter>());

			// With the first run marked over, a second area select must leave the changed coins
			// alone rather than apply the save's 40 again.
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			PlayerPrefs.SetInt("Coins", 500);
			AreaSelect("Facebook");
			Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
		}

		[Fact]
		public void InventoryGroupsStartAtDefaultUnlockEachItemOnceAndSurviveARestart()
		{
			StartHost();
			// Nulling the static groups makes the next InventoryData call build them again, so
			// nothing from an earlier test is reused.
			InventoryData.inventoryGroups = null;
			Assert.True(InventoryData.IsEquipped("Default", "CostumeItem"));
			Assert.Equal("True", host.Run("call InventoryData.Unlock Red CostumeItem").Trim());
			Assert.Equal("False", host.Run("call InventoryData.Unlock Red CostumeItem").Trim());
			host.Run("call InventoryData.Used Red true CostumeItem");
			host.Run("call InventoryData.Save");

			// A new process reads the groups back from the prefs.
			InventoryData.inventoryGroups = null;
			StartHost();
			Assert.Equal("Red", InventoryData.GetEquipped("CostumeItem"));
			Assert.False(InventoryData.IsEquipped("Default", "CostumeItem"));
			Assert.Equal(new[] { "Default", "Red" }, InventoryData.InventoryGroups.Find(g => g.GroupId == "CostumeItem").Unlock);
			Assert.Equal("Default", InventoryData.GetEquipped("UpgradeItem"));
		}
	}
}
