/*
 * Drives the shop screens reached from area select: booster and multiplier cards, single power-up
 * counts, upgrades and costumes. Open starts a host, marks the first run done, writes the
 * PlayerPrefs and clicks through to a screen; Tap sends OnClick to one card's child, because
 * children share names across cards, and Confirm clicks a popup button and waits for it. Saved
 * builds a fresh PlayerData from prefs on each read, so the asserts check what was stored rather
 * than what the screen shows. Shortfalls are paid in gems at 100 coins a gem, rounded up, as the
 * test comments work out.
 */
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class ShopTests : HostTest
	{
		// From area select to a shop screen through an area icon or a bar button; ints go to PlayerPrefs, strings as they are.
		void Open(string button, params (string key, object value)[] prefs)
		{
			StartHost();
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			foreach (var p in prefs)
			{
				// There is no float branch: a value that is not an int must be a string, or the
				// cast throws.
				if (p.value is int i) PlayerPrefs.SetInt(p.key, i);
				else PlayerPrefs.SetString(p.key, (string)p.value);
			}
			host.Run("load Loader(AreaSelect)");
			host.Run("wait 0.5");
			// The button is an area icon name such as Default, or a bar button such as upgrades or
			// costumes.
			host.Run("click " + button);
			host.Run("wait 0.5");
		}

		// The cards of a row share their children's names: what `click` does, on the child of one card.
		static Transform Card(string row, int i) { return GameObject.Find(row).transform.GetChild(i); }

		void Tap(Transform card, string child)
		{
			// Leaves 0.02 s for the popup the click opens.
			card.Find(child).gameObject.SendMessage("OnClick");
			host.Run("wait 0.02");
		}

		/// <summary>
		/// button-1 confirms a purchase in these popups; button-0 closes the not-enough popup.
		/// </summary>
		void Confirm(string button = "button-1")
		{
			host.Run("click " + button);
			host.Run("wait 0.5");
		}

		static string Text(Transform card, string path) { return card.Find(path).GetComponent<UILabel>().text; }

		static int Pref(string key) { return PlayerPrefs.GetInt(key); }

		/// <summary>
		/// A new PlayerData is read on each access, so each assert sees the current prefs.
		/// </summary>
		static PlayerData Saved { get { var pd = new PlayerData(); pd.ReadFromPrefs(); return pd; } }

		[Fact]
		public void BoostersAreBoughtEquippedAndSpentOnPlay()
		{
			// 1500 coins pay exactly for the 500 booster and the 1000 multiplier, leaving 0.
			Open("Default", ("Coins", 1500));
			Assert.Equal("PowerUp", SceneManager.GetActiveScene().name);
			Assert.Equal("500", Text(Card("Booster", 0), "buy/buy-container/price"));

			Tap(Card("Booster", 0), "buy");
			string screen = host.Run("show");
			Assert.Contains("popup: GenericUseCoins-Popup", screen);
			Assert.Contains("label body: Buy 5 Second Boost \n for 500 coins?", screen);
			Confirm();
			Tap(Card("Multiplier", 1), "buy");
			Assert.Contains("label body: Buy 2 Score Multiplier \n for 1000 coins?", host.Run("show"));
			Confirm();

			Assert.Equal(0, Pref("Coins"));
			Assert.Equal("EQUIPPED", Text(Card("Booster", 0), "buy/equip"));
			Assert.Equal("1", Text(Card("Multiplier", 1), "counter/count"));
			// Inventories are indexed by card, so buying card 0 of Booster and card 1 of
			// Multiplier gives these counts.
			Assert.Equal(new[] { 1, 0 }, Saved.boosterInventory);
			Assert.Equal(new[] { 0, 1 }, Saved.multiplierInventory);

			// Play spends the equipped items: both inventories go back to zero, and their 5-second
			// boost and 2x multiplier are saved for the run.
			host.Run("click Play");
			Assert.Contains("Loading", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
			PlayerData saved = Saved;
			Assert.Equal(new[] { 0, 0 }, saved.boosterInventory);
			Assert.Equal(new[] { 0, 0 }, saved.multiplierInventory);
			Assert.Equal(5f, saved.boostTime);
			Assert.Equal(2f, saved.scoreMultiplier);
		}

		[Fact]
		public void GemsCoverTheShortfallRoundedUpAndOneItemIsEquippedPerGroup()
		{
			Open("Default", ("Coins", 399), ("Gems", 2), ("BoosterInventory", "[0,1]"), ("MultiplierInventory", "[1,0]"));
			// 101 coins short at 100 a gem: 2 gems; coins left 399 + 200 - 500.
			Tap(Card("Booster", 0), "buy");
			// The gem count offered is the shortfall at 100 coins a gem, rounded up: 101 short
			// needs 2.
			Assert.Contains("label button-1-label: 2", host.Run("show"));
			Confirm();
			Assert.Equal(99, Pref("Coins"));
			Assert.Equal(0, Pref("Gems"));
			Assert.Equal(new[] { 1, 1 }, Saved.boosterInventory);

			// Short of both: nothing to convert.
			Tap(Card("Multiplier", 1), "buy");
			// The 1000 multiplier cannot be met with 99 coins and no gems.
			Assert.Contains("popup: NotEnoughCoinsAndGems-Popup", host.Run("show"));
			Confirm("button-0");

			// The bought booster came equipped; equipping the other takes its place, tapping it again leaves none.
			Tap(Card("Multiplier", 0), "buy");
			// Booster 1 replaces booster 0 as the equipped booster, while multiplier 0 stays
			// equipped beside it.
			Tap(Card("Booster", 1), "buy");
			Assert.Equal("EQUIP", Text(Card("Booster", 0), "buy/equip"));
			Assert.Equal("EQUIPPED", Text(Card("Booster", 1), "buy/equip"));
			Assert.Equal("EQUIPPED", Text(Card("Multiplier", 0), "buy/equip"));
			// Booster 1 gives 10 seconds and multiplier 0 gives 1.5.
			Assert.Equal(10f, Saved.boostTime);
			Assert.Equal(1.5f, Saved.scoreMultiplier);
			// Tapping the equipped booster again unequips it: boost time drops to 0 and the
			// multiplier is left as it was.
			Tap(Card("Booster", 1), "buy");
			Assert.Equal("EQUIP", Text(Card("Booster", 1), "buy/equip"));
			Assert.Equal(0f, Saved.boostTime);
			Assert.Equal(1.5f, Saved.scoreMultiplier);
		}

		[Fact]
		public void PowerUpCountsGoUpToFiveWithGemsForMissingCoins()
		{
			Open("Default", ("Coins", 250), ("Gems", 5), ("PowerupKaChing", 3));
			Assert.Contains("button PowerupKaChing\nlabel price: 250", host.Run("show"));
			// With exactly 250 coins the count goes up without a popup: 3 becomes 4 and the coins
			// drop to 0.
			host.Run("click PowerupKaChing");
			Assert.Equal(4, Pref("PowerupKaChing"));
			Assert.Equal(0, Pref("Coins"));

			host.Run("click PowerupKaChing");
			// 250 short at no coins needs 3 gems, 300 coins.
			Assert.Contains("label button-1-label: 3", host.Run("show"));
			Confirm();
			// 3 gems make 300 coins; what the price leaves stays.
			Assert.Equal(5, Saved.powerupKaChing);
			Assert.Equal(2, Pref("Gems"));
			Assert.Equal(50, Pref("Coins"));
			string screen = host.Run("show");
			// At a count of 5 the button is disabled, while the other power-up stays clickable.
			Assert.Contains("button PowerupKaChing (disabled)", screen);
			Assert.Contains("button PowerupPartyTime\n", screen);
		}

		[Fact]
		public void UpgradesUnlockThenLevelUpWithCoinsOrGems()
		{
			// 600 coins pay the 500 unlock; the next level costs 1000, and 10 gems cover the 900
			// that is missing.
			Open("upgrades", ("Coins", 600), ("Gems", 10));
			string screen = host.Run("show");
			Assert.Contains("label description: Unlock The Empress: fly up through everything.\nsprite lock: lock\nbutton TheEmpress\nlabel price-label: UNLOCK", screen);

			host.Run("click TheEmpress");
			Assert.Contains("label body: Unlock The Empress power-up for 500 coins?", host.Run("show"));
			Confirm();
			// Once unlocked, the card shows the flight duration and the next price in place of
			// UNLOCK.
			Assert.Contains("label description: Empress flight lasts 3 seconds.\nbutton TheEmpress\nlabel price-label: 1000", host.Run("show"));

			// 900 coins short: 9 gems, then the level the run reads.
			host.Run("click TheEmpress");
			Assert.Contains("label button-1-label: 9", host.Run("show"));
			Confirm();
			Assert.Equal(0, Pref("Coins"));
			Assert.Equal(1, Pref("Gems"));
			// The run reads this level as 2, while the description moves on to 3.5 seconds and the
			// price to 2000.
			Assert.Equal(2, Saved.theEmpressLevel);
			Assert.Contains("Empress flight lasts 3.5 seconds.\nsprite pip: count-empress\nbutton TheEmpress\nlabel price-label: 2000", host.Run("show"));
		}

		[Fact]
		public void UpgradeStopsAtMaxOnLevelSixAndNeedsCoinsOrGems()
		{
			// Both upgrades start at level 5, and 16000 coins cover only one of the two next
			// levels.
			Open("upgrades", ("Coins", 16000), ("MagneticBag", 5), ("PartyTime", 5));
			host.Run("click MagneticBag");
			// 9600 takes level 6; the 6400 left cannot pay PartyTime's 12800.
			Assert.Contains("label body: Upgrade Magnetic Bag power-up for 9600 coins?", host.Run("show"));
			Confirm();
			Assert.Equal(6, Saved.magneticBagLevel);
			string screen = host.Run("show");
			// At level 6 the card shows five pips, a disabled button and MAX in place of a price.
			Assert.Contains("label description: The magnet lasts 10 seconds.\n" + string.Concat(Enumerable.Repeat("sprite pip: count-magnet\n", 5)) + "button MagneticBag (disabled)\nlabel price-label: MAX", screen);

			// 6400 coins left, 12800 to pay and no gems.
			host.Run("click PartyTime");
			Assert.Contains("popup: NotEnoughCoinsAndGems-Popup", host.Run("show"));
			Confirm("button-0");
			// The refused upgrade leaves PartyTime at level 5.
			Assert.Equal(5, Saved.partyTimeLevel);
		}

		[Fact]
		public void CostumeOfAnOpenAreaIsBoughtWithGemsThenEquipped()
		{
			// The Safari area is opened through its MadLevel lock pref, so its outfit can be
			// bought.
			Open("costumes", ("Gems", 12), ("MadLevel.Safari.locked", 0));
			// The alert is on while an outfit can be bought and goes off after the purchase.
			Assert.True(GameObject.Find("costume-alert").GetComponent<UISprite>().enabled);
			Assert.Equal("Equipped", Text(Card("costume-cards", 0), "button/button-label"));
			Transform safari = Card("costume-cards", 1);
			Assert.Equal("unlock", Text(safari, "button/button-label"));

			Tap(safari, "button");
			string screen = host.Run("show");
			Assert.Contains("label title: Get Safari Outfit?", screen);
			Assert.Contains("button button-2\nlabel button-2-label: 10", screen);
			// button-2 pays in gems: 12 less 10 leaves 2.
			Confirm("button-2");
			Assert.Equal(2, Pref("Gems"));
			Assert.Equal("Equip", Text(safari, "button/button-label"));
			Assert.False(GameObject.Find("costume-alert").GetComponent<UISprite>().enabled);

			// Tapping a bought outfit equips it and unequips the default.
			Tap(safari, "button");
			Assert.Equal("Equipped", Text(safari, "button/button-label"));
			Assert.Equal("Equip", Text(Card("costume-cards", 0), "button/button-label"));
			Assert.Equal("Safari", Saved.isUsed);
			Assert.Equal(new[] { "Default", "Safari" }, Saved.costumes);
		}

		[Fact]
		public void CostumeIsLockedByItsAreaAndThePartnerGameUnlocksItFree()
		{
			// Only Bon Voyage is opened; Safari and Market Aisle stay locked.
			Open("costumes", ("MadLevel.Bon Voyage.locked", 0));
			Transform market = Card("costume-cards", 3);
			// A locked area's card hides its button and names the area that opens the outfit.
			Assert.False(market.Find("button").gameObject.activeSelf);
			Assert.Equal("Open the Market Aisle area to get this outfit.", Text(market, "description-panel/description"));
			Assert.True(MadLevelProfile.IsLocked("Safari"));
			Assert.False(Card("costume-cards", 1).Find("button").gameObject.activeSelf);

			Transform voyage = Card("costume-cards", 2);
			Tap(voyage, "button");
			// The gem button is disabled for this outfit; the other button is the only way to get
			// it.
			Assert.Contains("button button-2 (disabled)", host.Run("show"));
			Confirm();
			// Confirming opens the store page for the partner game's bundle id and grants the
			// outfit without payment.
			Assert.Contains("OpenURL: market://details?id=" + PrefsKeyNames.BUNDLE_ID_BONVOYAGE, host.Log);
			Assert.Equal("Equip", Text(voyage, "button/button-label"));
			Assert.Equal(new[] { "Default", "Bon Voyage" }, Saved.costumes);
		}
	}
}
