/*
 * Builds and drives the upgrade shop list. Start calls Init, which spawns one pooled row per
 * config in the group, fills it through Evaluate and appends it to displays, so displays[i] pairs
 * with ItemsConfig[i] when Refresh runs. Each row's price button calls OnUpgradeCallback with its
 * display and config. That method stores the chosen item and its prices in fields and opens a
 * popup, whose button index comes back to OnBuyCallBack to spend currency, raise the level and
 * refresh. An item's level is read from PlayerPrefs under the config's asset name.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using DarkTonic.MasterAudio;
using Elnovex;

public class UpgradeGroupDisplay : MonoBehaviour
{
	public delegate void UpgradeDelegate(string item);
	/// <summary>
	/// SendEvent raises this with "showpopup" or "hidepopup" while the first-run prefs key is
	/// absent.
	/// </summary>
	public static event UpgradeDelegate OnUpgradeItem;
	public Camera thisCam;
	[SerializeField] private string groupId;
	[SerializeField] private List<UpgradeItemDisplay> displays;
	[SerializeField] private UIGrid grid;
	[SerializeField] private UICenterOnChild center;
	[SerializeField] private UIPanel panel;
	/// <summary>
	/// These four fields hold the selection captured by OnUpgradeCallback, so OnBuyCallBack acts on
	/// the same item and prices after the popup answers.
	/// </summary>
	[SerializeField] private int currentCoinsPrice;
	[SerializeField] private int currentGemPrice;
	[SerializeField] private int coinsPerGem;
	[SerializeField] private string currentSelected;
	private PlayerDataAdapter playerdata;
	private bool InTutorialMode;
	[SoundGroup] public string voUpgrade;

	/// <summary>
	/// Fetched from the Upgrade singleton on first use and then cached. If the group id is not
	/// recognized it stays null and is fetched again on the next access.
	/// </summary>
	public List<UpgradeItemConfig> ItemsConfig
	{
		get
		{
			if (this.itemsConfig == null)
			{
				this.itemsConfig = Upgrade.Instance.config.GetItemConfigsOfGroup(this.groupId);
			}
			return this.itemsConfig;
		}
	}

	private List<UpgradeItemConfig> itemsConfig;
	public void OnEnable()
	{
		// Looked up again on every enable; both purchase callbacks read it.
		playerdata = FindObjectOfType<PlayerDataAdapter>();
	}
	public void OnDisable()
	{
	}
	void Start () 
	{
		Init();
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// Sets the icon and title, applies the level-dependent state through ReEvaluate, then replaces
	/// the button's click handlers with one that calls OnUpgradeCallback by name, passing this
	/// display and config as its two parameters.
	/// </summary>
	public void Evaluate(UpgradeItemDisplay display, UpgradeItemConfig config)
	{
		display.icon.spriteName=config.upgradeIconName;
		display.upgradeLabel.text=config.upgradeTitleName;
		ReEvaluate(display,config);

		display.priceButton.onClick.Clear();
		EventDelegate eventDelegate = new EventDelegate(this, "OnUpgradeCallback");
		
		eventDelegate.parameters[0].value = display;
		eventDelegate.parameters[1].value = config;
		
		EventDelegate.Set(display.priceButton.onClick, eventDelegate);

		display.priceButton.gameObject.name = config.name;
	}
	
	public void Refresh()
	{
		// Relies on displays and ItemsConfig sharing Init's order, with ItemsConfig holding at
		// least as many entries.
		for (int i = 0; i < displays.Count; i++)
		{
			ReEvaluate(displays[i], this.ItemsConfig[i]);
		}
	}

	/// <summary>
	/// Level 6 or higher shows MAX and disables the button. Levels 1 to 5 show price[level] as the
	/// next cost and hide the lock. Level 0 shows the lock and hides the pips. The description is
	/// always description[level], so at max level it needs index 6.
	/// </summary>
	public void ReEvaluate(UpgradeItemDisplay display,UpgradeItemConfig config)
	{
		int upgradeitemlvl = PlayerPrefs.GetInt(config.name);

		if(upgradeitemlvl>=6)
		{
			display.price.text="MAX";

			display.priceButton.isEnabled=false;

			display.lockIcon.gameObject.SetActive(false);
			
			display.description.text=config.description[upgradeitemlvl];
		}
		else
		{
			if(upgradeitemlvl>0 && upgradeitemlvl<7)
			{
				display.price.text=config.price[upgradeitemlvl].ToString();
				display.itemCountParent.SetActive(true);
				display.lockIcon.gameObject.SetActive(false);
			}
			else if(upgradeitemlvl == 0)
			{
				display.itemCountParent.SetActive(false);
				display.lockIcon.gameObject.SetActive(true);
			}

			display.description.text = config.description[upgradeitemlvl];
			display.priceButton.isEnabled=true;
		}

		// Marks level minus one pips: level 3 marks itemCount[0] and [1]. At max level
		// itemCountParent keeps whatever state it already had.
		if(display.itemCountParent.activeSelf)
		{
			for( int i = 0; i < upgradeitemlvl -1; i++)
			{
					display.itemCount[i].spriteName=config.itemCountName;
			}
		}




	}
	
	public void Init()
	{
		foreach (UpgradeItemConfig config in ItemsConfig)
		{
				// Spawned from the "Items" pool as a child of this object, and its scale is then
				// reset to one.
				Transform item = PoolManager.Pools["Items"].Spawn("UpgradeItem", transform);
				item.localScale = Vector3.one;
				UpgradeItemDisplay display = item.GetComponent<UpgradeItemDisplay>();
				Evaluate(display, config);
				displays.Add(display);
		}

		// Lays out the grid once, after every row has been added.
		grid.Reposition();
	}

	/// <summary>
	/// Picks the popup. Short of coins but with enough gems, it offers a gem conversion priced by
	/// CoinsToGem. Short of both, it shows the shortfall popup. Otherwise it asks to unlock at
	/// level 0 or to upgrade. Every popup answers through OnBuyCallBack.
	/// </summary>
	public void OnUpgradeCallback(UpgradeItemDisplay display,UpgradeItemConfig config)
	{
		int upgradeitemlvl = PlayerPrefs.GetInt(config.name);
		coinsPerGem=config.coinsPerGem;
		currentGemPrice = CoinsToGem(config.price[upgradeitemlvl], config.coinsPerGem, playerdata.Coins);

		currentSelected=config.name;
		currentCoinsPrice = config.price[upgradeitemlvl];




		if(!playerdata.HaveEnoughCoins(config.price[upgradeitemlvl]) && playerdata.HaveEnoughGems(currentGemPrice))
		{
			PopupCore.instance.ShowNotEnough("Not enough coins!", "buy missing coins?", currentGemPrice.ToString(), OnBuyCallBack);	
		}
		else if(!playerdata.HaveEnoughCoins(config.price[upgradeitemlvl]) && !playerdata.HaveEnoughGems(currentGemPrice))
		{
			PopupCore.instance.ShowNotEnoughCoinsAndGems(OnBuyCallBack);
		}
		else if(PlayerPrefs.GetInt(config.name)==0)
		{
			PopupCore.instance.ShowBuyUsingCoins("Unlock "+config.upgradeTitleName+ " power-up for " + config.price[upgradeitemlvl]+" coins?", "OK", OnBuyCallBack);

			// Tutorial hook: while the first-run key is absent, listeners are told to show their
			// popup step.
			if (!PlayerPrefs.HasKey (PrefsKeyNames.GAME_SCREEN_FIRST_RUN)) 
			{
				SendEvent ("showpopup");
			}
		}
		else
		{
			PopupCore.instance.ShowBuyUsingCoins("Upgrade "+config.upgradeTitleName+ " power-up for " + config.price[upgradeitemlvl]+" coins?", "OK", OnBuyCallBack);
		}
	}	
	/// <summary>
	/// Index 0 only closes the popup. Index 1 refreshes, hides the popup and plays the upgrade
	/// voice even when neither purchase branch matched.
	/// </summary>
	public void OnBuyCallBack(int index)
	{
		if(index == 0)
		{
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
		}else if(index == 1){
			
			if(!playerdata.HaveEnoughCoins(currentCoinsPrice) && playerdata.HaveEnoughGems(currentGemPrice)){
				// Example: price 250, 100 coins, 50 coins per gem gives 3 gems. The player gains
				// 150 coins, making 250, then pays 250.
				playerdata.AddCoins(currentGemPrice * coinsPerGem);
				playerdata.DeductGems(currentGemPrice);
				playerdata.DeductCoins(currentCoinsPrice);
				
				playerdata.SetUpgradeLevel(currentSelected);

				AnalyticsClass.Instance.SendEvent("Game Statistics", "Currency", "Gems to Coins Conversion", 1);
			}else if(playerdata.HaveEnoughCoins(currentCoinsPrice)){

				if (!PlayerPrefs.HasKey (PrefsKeyNames.GAME_SCREEN_FIRST_RUN)) 
				{
					SendEvent ("hidepopup");
				}
				playerdata.DeductCoins(currentCoinsPrice);
				playerdata.SetUpgradeLevel(currentSelected);

			}
			Refresh();
			ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup();
			MasterAudio.PlaySound(voUpgrade);
		}
	}

	/// <summary>
	/// Gems needed to cover the coin shortfall, rounded up. Price 260 with 100 coins at 50 per gem
	/// gives a deficit of 160 and 3.2 rounded to 4. With no shortfall the result is 0, and any
	/// shortfall costs at least 1 gem.
	/// </summary>
	public static int CoinsToGem(int price, int coinsPerGem, int currentCoins)
	{
		if(price > currentCoins){
			int deficit = price - currentCoins;
			Debug.Log("deficit : " + deficit);

			int value = Mathf.CeilToInt(deficit*1f / (coinsPerGem*1f));

			Debug.Log("value : " + value);
			
			if(value < 1)
				value = 1;
			
			return value;
		}	
		return 0;
	}

	public void SendEvent(string mode)
	{
		OnUpgradeItem(mode);
	}
}
