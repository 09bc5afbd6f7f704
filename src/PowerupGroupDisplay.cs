/*
 * Runs the powerup shop. Start finds the player data, refreshes powerups and spawns a pooled item
 * for each configured powerup under the matching position transform. Each item's count lives in
 * PlayerPrefs under its GameObject name, which Refresh also uses to find its config entry, so
 * position names must equal item names. With enough coins a purchase is charged and counted at
 * once; otherwise a popup offers gems, and OnBuyCallBack converts them using state BuyPowerup
 * cached.
 */
using System.Collections.Generic;
using UnityEngine;
using Elnovex;
using PathologicalGames;

public class PowerupGroupDisplay : MonoBehaviour {

	[SerializeField]
	public List<Transform> position;

	[SerializeField]
	public List<PowerupDisplayItem> display;

	[SerializeField]
	public PowerupConfig config;

	private string currentlySelected;

	private int currentGemPrice, currentCoinPrice, coinsPerGem;

	private PowerupDisplayItem dp;

	private PlayerDataAdapter playerdata;

	public void OnEnable() {

	}
	
	// Use this for initialization
	public void Start() {
        playerdata = FindObjectOfType<PlayerDataAdapter>();
        playerdata.RefreshPowerup();
		Init();
	}

	public void Init() {

		// Indexes position with the config index, so position needs at least as many entries as
		// powerupItem.
		for (int i = 0; i < config.powerupItem.Length; i++) {

			Transform transform = PoolManager.Pools["Items"].
				Spawn("Powerup", position[i]);

			transform.localPosition = Vector3.one;
			// The slot name becomes the key for both the PlayerPrefs count and the config lookup
			// in Refresh.
			transform.gameObject.name = position[i].name;
			PowerupDisplayItem display = transform.
				GetComponent<PowerupDisplayItem>();
			Evaluate(display);

			this.display.Add(display);

		}

	}

	// Analytics.
	public void Awake() {
		// Awake runs before Start, so the view is reported and the playlist switched before items
		// spawn.
		AnalyticsClass.Instance.SendView("Power Up Screen");
		DarkTonic.MasterAudio.PlaylistController.Instances[0].ChangePlaylist("Main Menu");
	}

	public void Evaluate(PowerupDisplayItem display) {


		Refresh(display);

		display.buyButton.onClick.Clear();

		EventDelegate buy = new EventDelegate(
            this, "BuyPowerup");
        
		buy.parameters[0].value = display;
		EventDelegate.Set(display.buyButton.onClick, buy);

	}

	public void Refresh(PowerupDisplayItem display) {

		// A missing key reads as 0; at 5 the button is disabled, 0 to 4 enable it, and other
		// values leave it unchanged.
		int counts = PlayerPrefs.GetInt(display.gameObject.name);

		if (counts == 5) {

			//Button
			display.buyButton.isEnabled = false;

		} else if (counts >= 0 && counts < 5) {

			//Button
            display.buyButton.isEnabled = true;
			
		}

		for (int i = 0; i < config.powerupItem.Length; i++) {
			
			// A slot whose name matches no item keeps its previous sprite, price and labels.
			if (display.gameObject.name == config.powerupItem[i].itemName) {
				display.icon.spriteName = config.powerupItem[i].spriteName;

				display.price = config.powerupItem[i].price;
				display.coinsPerGem = config.coinsPerGem;

				display.itemCount.text = counts.ToString();

				//Button
				display.buyButton.gameObject.GetComponentInChildren<UILabel>().text =
                    config.powerupItem[i].price.ToString();
			}
			
		}
	}

	public void BuyPowerup(PowerupDisplayItem display) {

		currentlySelected = display.gameObject.name;

		// Example: price 300, 120 coins in the "Coins" pref and 50 coins per gem give a shortage
		// of 180, 3.6 rounded up to 4 gems.
		currentGemPrice = PriceValue(
			display.price, 
			display.coinsPerGem,
			PlayerPrefs.GetInt("Coins"));

		coinsPerGem = display.coinsPerGem;
		currentCoinPrice = display.price;

		dp = null;
		// Kept so OnBuyCallBack can refresh the same slot after the popup.
		dp = display;

		if (!playerdata.HaveEnoughCoins(display.price)) {

				PopupCore.instance.
				ShowNotEnough("Not enough coins!",
				              "buy missing coins?", 
				              currentGemPrice.ToString(),
				              OnBuyCallBack);

		} else { //Just buy.


			// Count and coins change together before saving, so the label and prefs stay in step.
			PlayerPrefs.SetInt(currentlySelected,
			                   PlayerPrefs.GetInt(currentlySelected) + 1);

			playerdata.
				DeductCoins(display.price);

			display.itemCount.text = PlayerPrefs.
					GetInt(currentlySelected).ToString();

			playerdata.Save();

			Refresh(display);
		}

	}

	/// <summary>
	/// Same calculation as BoosterGroupDisplay.CoinsToGem: 0 when coins cover the price, else the
	/// rounded-up gem count, at least 1.
	/// </summary>
	public static int PriceValue(int price, int coinsPerGem, int currentCoins) {
		
		if (price > currentCoins) {
			
			int shortage = price - currentCoins;
			int value = Mathf.CeilToInt(shortage * 1f/(coinsPerGem * 1f));
			
			if (value < 1) {
				value = 1;
			}
			
			return value;
			
		}
		
		return 0;
		
	}

	public void OnBuyCallBack(int index) {

		if (index == 0)
		{
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
		}
		
		else if (index == 1)
		{
            
            // With the example above: 4 gems add 200 coins to make 320, deducting 300 leaves 20,
            // and the count rises by one.
            PlayerPrefs.SetInt(currentlySelected,
                               PlayerPrefs.GetInt(currentlySelected) + 1);

			playerdata.AddCoins(coinsPerGem * currentGemPrice);
			playerdata.DeductGems(currentGemPrice);
			playerdata.DeductCoins(currentCoinPrice);
			
			Refresh(dp);
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
			// Sends one conversion event per completed gem purchase.
			AnalyticsClass.Instance.
				SendEvent("Game Statistics", "Currency", 
				          "Gems to Coins Conversion", 1);
		}

	}

}
