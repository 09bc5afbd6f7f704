/*
 * Builds and drives one shop row of booster or multiplier items. Start spawns a pooled display for
 * each config in the group, binds its buy button to OnBuyButtonCallback and lays the row out on
 * the grid. A tap either opens a purchase popup or toggles equipping, depending on which child of
 * the button ReEvaluate made active from the inventory count. A purchase caches prices, index and
 * item name in fields that OnBuyCallBack reads when the popup answers, so a buy tap must come
 * before the answer. SwitchIconValue leaves at most one display equipped and writes that item's
 * boost time or score multiplier into player data.
 */
using System.Collections.Generic;
using UnityEngine;
using Elnovex;
using PathologicalGames;


public class BoosterGroupDisplay : MonoBehaviour {

	public delegate void BoosterEquippedDelegate(string item);
	/// <summary>
	/// Raised with the config asset's name when an item is equipped, but only while the first-run
	/// prefs key is absent.
	/// </summary>
	public static event BoosterEquippedDelegate OnItemSelected;


    [SerializeField]
    private string groupId;

	[SerializeField]
	private List<BoosterItemDisplay> displays;

	[SerializeField]
	private UIGrid grid;
	
	[SerializeField]
	private int currentCoinsPrice, currentGemPrice, coinsPerGem, configIndex;

	[SerializeField]
	private string configItemName, currentCallback;

	[SerializeField]
	private BoosterItemDisplay currentSelected, previouslySelected;

	/// <summary>
	/// Every inventory read, coin and gem change and save in this class goes through this adapter.
	/// </summary>
	private PlayerDataAdapter playerdata;

	private List<BoosterItemConfig> itemsConfig;
	public List<BoosterItemConfig> ItemsConfig {

		get {

			// Looked up from the shared Booster config on first access and then cached; an unknown
			// group id leaves it null, and Init cannot iterate it.
			if (itemsConfig == null) {



				itemsConfig = Booster.Instance.
					config.GetItemConfigsOfGroup(groupId);
			}

			return itemsConfig;
		}
	}

	/// <summary>
	/// Filled in the same order as displays; Update reads its first entry.
	/// </summary>
	public List<BoosterItemConfig> boosterConfigs;

	public void OnEnable() {

        // OnEnable runs before Start, so the adapter is found before Init reads inventory through
        // it.
        playerdata = FindObjectOfType<PlayerDataAdapter>();
    }
	
	// Use this for initialization
	public void Start() {
		Init();
	}

	public void Init() {

        // Spawns in config order, so displays[i] and itemsConfig[i] refer to the same item;
        // Refresh and SwitchIconValue index both lists with one i.
        foreach (BoosterItemConfig config in ItemsConfig) {

			Transform transform = PoolManager.Pools["Items"].
				Spawn("BoostItem", this.transform);
			// Reset after spawning under this transform so the grid sets placement and the
			// instance keeps unit scale.
			transform.localPosition = Vector3.zero; transform.localScale = Vector3.one;
			// Named after the config asset; Update looks up the object named "Booster00".
			transform.gameObject.name = config.name; 

			BoosterItemDisplay display = transform.GetComponent<BoosterItemDisplay>();
			Evaluate(display, config);

			displays.Add(display);
			// The list exists here because Evaluate, called just above, creates it when null.
			boosterConfigs.Add(config);

		}


		// Lays out all spawned items once, after the loop.
		grid.Reposition();
	}

	public void Evaluate(
	    BoosterItemDisplay display,
	    BoosterItemConfig config) {

		ReEvaluate(display, config);
		display.buyButton.onClick.Clear();
		// Binds by method name; the two parameter slots follow OnBuyButtonCallback's signature, so
		// slot 0 is the display and slot 1 the config.
		EventDelegate newItemTap = new EventDelegate(
            this, "OnBuyButtonCallback");

		// Evaluate index based on button.
		newItemTap.parameters[0].value = display;
		newItemTap.parameters[1].value = config;

		EventDelegate.Set(display.buyButton.onClick, newItemTap);
        // Created lazily because Init adds to it right after each Evaluate.
        if(boosterConfigs==null)
        {
        	boosterConfigs = new List<BoosterItemConfig>();
        }
	}



	/// <summary>
	/// Sets the counter from the inventory of the item's kind and picks the button face: at zero
	/// the buy container with the price and a paused icon tween, above zero the equip label reading
	/// EQUIP or EQUIPPED. A negative count changes neither face.
	/// </summary>
	public void ReEvaluate(BoosterItemDisplay display,
	                       BoosterItemConfig config) {

		display.icon.spriteName = config.iconActive;
		
		if (config.itemName == BoosterItemConfig.ItemName.BOOSTER) {
			display.counter.text = playerdata.
				BoosterInventory(config.itemIndex).ToString();
			
			if (playerdata.BoosterInventory(config.itemIndex) == 0) {


				display.counterbutton.isEnabled = false;
				// Stops the icon animation while none are owned.
				display.icon.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
				display.buyButton.transform.FindChild("buy-container").
					gameObject.SetActive(true);
				display.buyButton.transform.FindChild("equip").
					gameObject.SetActive(false);
				
				display.buyButton.transform.
					FindChild("buy-container").
						gameObject.GetComponentInChildren<UILabel>().text = 
						config.price.ToString();

			} else if (playerdata.BoosterInventory(config.itemIndex) > 0) {


				display.counterbutton.isEnabled = true;

				// An owned, unequipped item animates; an equipped one keeps whatever animation
				// state EnableAnimation left.
				if (!display.isEquipped)
				{
					display.icon.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
					display.buyButton.transform.
						FindChild("equip").GetComponent<UILabel>().text = 
						"EQUIP";
				}
				else {
					display.buyButton.transform.
						FindChild("equip").GetComponent<UILabel>().text 
						= "EQUIPPED";
				}
				
				// These two active flags are what OnBuyButtonCallback tests to choose between
				// buying and equipping.
				display.buyButton.transform.FindChild("buy-container").gameObject.SetActive(false);
				display.buyButton.transform.FindChild("equip").
					gameObject.SetActive(true);
				
			}
			
		}
		
		// Same steps as the booster branch, reading the multiplier inventory instead.
		if (config.itemName == BoosterItemConfig.ItemName.MULTIPLIER) {
			display.counter.text = playerdata.
				MultiplierInventory(config.itemIndex).ToString();
			
			if (playerdata.MultiplierInventory(config.itemIndex) == 0) {


				display.counterbutton.isEnabled = false;
				display.icon.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
				display.buyButton.transform.FindChild("buy-container").
					gameObject.SetActive(true);
				display.buyButton.transform.FindChild("equip").
					gameObject.SetActive(false);
				
				display.buyButton.transform.
					FindChild("buy-container").
						gameObject.GetComponentInChildren<UILabel>().text = 
						config.price.ToString();
				
			} else if (playerdata.MultiplierInventory(config.itemIndex) > 0) {


				display.counterbutton.isEnabled = true;
				
				if (!display.isEquipped) {
					display.icon.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
					display.buyButton.transform.
						FindChild("equip").GetComponent<UILabel>().text = 
						"EQUIP";
					
				} else {
					display.buyButton.transform.
						FindChild("equip").GetComponent<UILabel>().text 
					    = "EQUIPPED";
				}
				
				display.buyButton.transform.FindChild("buy-container").gameObject.SetActive(false);
				display.buyButton.transform.FindChild("equip").
					gameObject.SetActive(true);
				
			}
			
		}
	}

	public void Refresh() {

		// Relies on displays and itemsConfig having equal length and order, as Init builds them.
		for (int i = 0; i < displays.Count; i++) {
			ReEvaluate(displays[i], itemsConfig[i]);
		}


	}
	
	public void OnBuyButtonCallback(
	    BoosterItemDisplay display,
	    BoosterItemConfig config) {

		// Gem to coins conversion rate.
		coinsPerGem = config.coinsPerGem;

		// Total gems needed to convert.
		currentGemPrice = CoinsToGem(config.price, 
		                                   config.coinsPerGem,
		                                   playerdata.Coins);

		// Stored with the gem price and index so OnBuyCallBack can complete the purchase after the
		// popup closes.
		currentCoinsPrice = config.price;

		configIndex = config.itemIndex;
		
		// Buy mode: buy container shown and equip label hidden, which ReEvaluate sets for a zero
		// count.
		if (display.buyButton.transform.FindChild("buy-container").
			gameObject.activeSelf &&
			!display.buyButton.transform.FindChild("equip").
			gameObject.activeSelf) {

			// Kept as the enum's text so OnBuyCallBack can compare it with the prefs key names.
			configItemName = config.itemName.ToString();
			
			//Show popup if they have no coins or gems
			if (!playerdata.HaveEnoughCoins(config.price) &&
				!playerdata.HaveEnoughGems(currentGemPrice)) {
				PopupCore.instance.
					ShowNotEnoughCoinsAndGems(OnBuyCallBack);
			}
			
			//Show popup if they have no coins
			else if (!playerdata.HaveEnoughCoins(config.price) &&
				playerdata.HaveEnoughGems(currentGemPrice)) {

				PopupCore.instance.
					ShowNotEnough("Not enough coins!",
				              	  "buy missing coins?",
				              	  currentGemPrice.ToString(),
				              	  OnBuyCallBack);
				// Tells OnBuyCallBack to convert gems into coins before charging.
				currentCallback = "USE GEMS";
				
			} else if (playerdata.HaveEnoughCoins(config.price)) { //Just buy.

				Debug.Log("use coins");
				if (config.itemName == BoosterItemConfig.ItemName.BOOSTER) {
					
					
					PopupCore.instance.
						ShowBuyUsingCoins("Buy " + config.boostTime + 
					                      " Second Boost \n for " + config.price + 
					                      " coins?", "OK", OnBuyCallBack);
					
				} else if (config.itemName == BoosterItemConfig.
						   ItemName.MULTIPLIER) {
					
					PopupCore.instance.
						ShowBuyUsingCoins("Buy " + config.scoreMultiplier +
					                      " Score Multiplier \n for " +
					                      config.price + " coins?", "OK",
					                      OnBuyCallBack);
				}

				currentCallback = "USE COINS";
			}
				
		} else if (!display.buyButton.transform.FindChild("buy-container").gameObject.activeSelf && display.buyButton.transform.FindChild("equip").gameObject.activeSelf ) {
			//equip
			
			OnEquippedCallback(display, config);
			// Re-evaluates every item so labels switch between EQUIP and EQUIPPED after the
			// toggle.
			Refresh();

            // The selection event fires only before the game screen's first-run key has been
            // saved.
            if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
            {
                if (OnItemSelected != null)
                    OnItemSelected(config.name);
            }

		}

		// Remembered for OnBuyCallBack, which toggles this display's equipped state after a
		// purchase.
		currentSelected = display;
	}

	/// <summary>
	/// Index 0 only closes the popup; index 1 completes the purchase from the state
	/// OnBuyButtonCallback cached.
	/// </summary>
	public void OnBuyCallBack(int index) {

		if (index == 0)
		{
            ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
		}

        if (index == 1)
		{

			if (currentCallback == "USE GEMS") {

				// Example: price 250, 100 coins and 60 coins per gem give 3 gems; adding 180 coins
				// makes 280, and deducting 250 leaves 30.
				playerdata.AddCoins(currentGemPrice * coinsPerGem);
				playerdata.DeductGems(currentGemPrice);
				playerdata.DeductCoins(currentCoinsPrice);

			} else if (currentCallback == "USE COINS") {
				playerdata.DeductCoins(currentCoinsPrice);
			}

			// Inventory grows only when configItemName equals one of these PrefsKeyNames
			// constants.
			if (configItemName == PrefsKeyNames.BOOSTER) {
				playerdata.SetBoosterInventory(configIndex, playerdata.BoosterInventory(configIndex) + 1);
			} else if (configItemName == PrefsKeyNames.MULTIPLIER) { 
				playerdata.SetMultiplierInventory(configIndex, playerdata.MultiplierInventory(configIndex) + 1);
			}

			// A purchase also toggles the selected item's equipped state and updates animation,
			// glow and player values as equipping does.
			currentSelected.isEquipped = !currentSelected.isEquipped;
			EnableAnimation(!currentSelected.isEquipped);
			SwitchIconValue();



			// Cleared so a later answer deducts only after OnBuyButtonCallback sets it again.
			currentCallback = null;
			Refresh();
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
		}
	}

	/// <summary>
	/// Returns 0 when coins cover the price, else the rounded-up gems for the shortage: price 250,
	/// 100 coins, 60 per gem gives 150 short and 2.5, so 3.
	/// </summary>
	public static int CoinsToGem(int price, int coinsPerGem, int currentCoins) {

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

	/// <summary>
	/// Toggles the tapped display, pauses every icon tween when it becomes equipped (plays them
	/// when unequipped), then applies the single-selection rule.
	/// </summary>
	public void OnEquippedCallback(
	    BoosterItemDisplay display,
	    BoosterItemConfig config) {

		currentSelected = null;
		currentSelected = display;
		display.isEquipped = !display.isEquipped;
		EnableAnimation(!display.isEquipped);
		SwitchIconValue();
	}

	public void SwitchIconValue() {

		for (int i = 0; i < displays.Count; i++) {

			// Select only one at a time.
			displays[i].icon.transform.localRotation = Quaternion.identity;

			// Every display other than the current one is unequipped and loses its glow.
			if (displays[i] != currentSelected ) {
				displays[i].isEquipped = false;
				displays[i].glow.SetActive(false);
			}
			else {

                // Unequipping the current item resets boost time to 0 or score multiplier to 1, by
                // the item's kind.
                if(!displays[i].isEquipped)
                {
                    displays[i].glow.SetActive(false);
                    // Any item that is not a booster is treated as a multiplier.
                    if (itemsConfig[i].itemName == BoosterItemConfig.ItemName.
                    BOOSTER)
                    {
                        playerdata.BoostTime = 0;
                    }
                    else
                    {
                        playerdata.ScoreMultiplier = 1;
                    }
                }else
                {
                    displays[i].glow.SetActive(true);
                    if (itemsConfig[i].itemName == BoosterItemConfig.ItemName.
                    BOOSTER)
                    {
                        playerdata.BoostTime = itemsConfig[i].boostTime;
                    }
                    else
                    {
                        playerdata.ScoreMultiplier = itemsConfig[i].scoreMultiplier;
                    }
                    previouslySelected = currentSelected;
                }
                // Persists the new value once, on the current display's iteration.
                playerdata.Save();
			}
		}
	}

	public void EnableAnimation(bool enable) {

		// Applies to every display, not only the selected one.
		for (int i = 0; i < displays.Count; i++) {
			
			if (enable) {
				displays[i].icon.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
			}
			else {
				displays[i].icon.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
			}
			
		}

	}

	void Update() {

		

		// Pressing Q in the booster group toggles equip on the object named Booster00 with the
		// first stored config, which needs both to exist.
		if (Input.GetKeyUp(KeyCode.Q)) {
           
			if (groupId == "Booster") {

				GameObject go = GameObject.Find("Booster00");
				BoosterItemDisplay display = go.GetComponent<BoosterItemDisplay>();
				OnEquippedCallback(display, boosterConfigs[0]);

			}

		}
	}

}
