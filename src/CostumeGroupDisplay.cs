/*
 * Builds a list of costume cards for one group and keeps each card's lock and equip state in step
 * with player data. Init spawns one pooled card per config and passes it to Evaluate, which sets
 * the fixed content and the click binding and then calls ReEvaluate for the state that can change.
 * Clicks reach OnButtonCallback, purchase answers come back through OnBuyCallback, and both end
 * with Refresh re-running ReEvaluate on every card.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using PathologicalGames;

public class CostumeGroupDisplay : MonoBehaviour
{
	[SerializeField]
	string groupId;
	[SerializeField]
	List<CostumeItemDisplay> displays;
	[SerializeField]
	UIGrid grid;
	[SerializeField]
	UICenterOnChild childOnCenter;

	string currentlyUsed;
	/// <summary>
	/// Set by OnButtonCallback so that OnBuyCallback, which only gets the popup's button index,
	/// knows which item to add and what to charge.
	/// </summary>
	string currentlySelected;
	int currentlySelectedPrice;

	List<CostumeItemConfig> itemsConfig;
	PlayerDataAdapter playerdata;

	/// <summary>
	/// Tint for the costume, hair and body of a card whose level is locked.
	/// </summary>
	Color lockColor = new Color32 (30, 33, 33, 255);
	Color unlockColor = new Color32 (255, 255, 255, 255);

	/// <summary>
	/// Fetched once and cached; Refresh relies on its order matching the order in which cards were
	/// added to displays.
	/// </summary>
	public List<CostumeItemConfig> ItemsConfig{
		get{
			if (itemsConfig == null) {
				itemsConfig = Costume.instance.config.GetItemConfigsOfGroup (groupId);
			}
			return itemsConfig;
		}
	}

	void Start () {
		Init ();
	}

	/// <summary>
	/// Paired with OnDisable so re-enabling does not subscribe twice; it runs before Start, so
	/// playerdata is set before Init needs it.
	/// </summary>
	void OnEnable(){
		playerdata = FindObjectOfType<PlayerDataAdapter> ();
		grid.onReposition += DoAnimation;
		childOnCenter.onCenter += OnCenter;
	}

	void OnDisable(){
		grid.onReposition -= DoAnimation;
		childOnCenter.onCenter -= OnCenter;
	}

	public void Init(){
		foreach (CostumeItemConfig config in ItemsConfig) {
			// Each card comes from the Items pool, is parented here at the grid's local x and y,
			// and is added in config order.
			Transform item = PoolManager.Pools ["Items"].Spawn ("CostumeItem", this.transform);
			item.localPosition = new Vector3 (grid.transform.localPosition.x, grid.transform.localPosition.y, 0);
			item.localScale = Vector3.one;
			CostumeItemDisplay itemDisplay = item.GetComponent<CostumeItemDisplay> ();
			Evaluate (itemDisplay, config);
			displays.Add (itemDisplay);
		}
		// Reposition lays out the cards and raises onReposition, which OnEnable hooked to
		// DoAnimation.
		grid.Reposition ();
	}

	public void Evaluate(CostumeItemDisplay display, CostumeItemConfig config){
		display.costumeName.text = config.costumeName;
		display.itemName = config.ItemId;
		display.gameObject.name = config.name;
		for (int i = 0; i < display.costumes.Length; i++) {
			if (display.costumes [i].name == config.name && display.costumes[i].name != "Default") {
				display.costumes [i].SetActive (true);
			}
		}
		ReEvaluate (display, config);
		// Bound by method name through NGUI's EventDelegate; the two parameters follow
		// OnButtonCallback's signature, so each card's click carries its own config and display.
		display.button.onClick.Clear ();
		EventDelegate del = new EventDelegate (this, "OnButtonCallback");
		del.parameters [0].value = config;
		del.parameters [1].value = display;
		EventDelegate.Set (display.button.onClick, del);
	}

	public void ReEvaluate(CostumeItemDisplay display, CostumeItemConfig config){
		// Locked level: the description panel replaces the button, the ambient object is hidden
		// and the models take lockColor.
		if (MadLevelManager.MadLevelProfile.IsLocked (config.levelName)) {
			display.descriptionPanel.gameObject.SetActive (true);
			display.button.gameObject.SetActive (false);
			display.description.text = config.costumeDescription;
			for (int i = 0; i < display.costumes.Length; i++) {
				if (display.costumes [i].name == config.name) {
					display.costumes [i].GetComponent<Renderer> ().material.color = lockColor;
					display.hair.material.color = lockColor;
					for (int j = 0; j < display.body.materials.Length; j++) {
						display.body.materials [j].color = lockColor;
					}
				}
			}
			display.screenAmbient.SetActive (false);

		} else {
			display.descriptionPanel.gameObject.SetActive (false);
			display.button.gameObject.SetActive (true);
			display.screenAmbient.SetActive (true);
			for (int i = 0; i < display.costumes.Length; i++) {
				if (display.costumes [i].name == config.name) {
					display.costumes [i].GetComponent<Renderer> ().material.color = unlockColor;
					display.hair.material.color = unlockColor;
					for (int j = 0; j < display.body.materials.Length; j++) {
						display.body.materials [j].color = unlockColor;
					}
				}
			}

			// Each owned entry that is not this costume sets the label to unlock; the first match
			// stops the walk with Equip, or with Equipped if it is in use. Example: owned [A, B],
			// card B, A in use: unlock at index 0, then Equip at index 1. An empty list leaves the
			// label unchanged.
			for (int i = 0; i < playerdata.playerAdapter.costumes.Count; i++) {
				if (config.itemName.name != playerdata.playerAdapter.costumes[i]) {
					display.buttonLabel.text = "unlock";
					display.button.isEnabled = true;
					display.button.gameObject.GetComponent<UISprite> ().spriteName = config.activeButtonName;
					continue;
				} else {
					if (playerdata.IsUsed != config.itemName.name) {
						display.buttonLabel.text = "Equip";
						display.button.isEnabled = true;
						display.button.gameObject.GetComponent<UISprite> ().spriteName = config.activeButtonName;
					} else {
						display.buttonLabel.text = "Equipped";
						display.button.isEnabled = false;
						display.button.gameObject.GetComponent<UISprite> ().spriteName = config.disableButtonName;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Reapplies only the changeable state; the click binding from Evaluate stays.
	/// </summary>
	public void Refresh(){
		for (int i = 0; i < displays.Count; i++) {
			Debug.Log (displays [i].costumeName.text + "," + ItemsConfig [i].ItemId);
			ReEvaluate (displays [i], ItemsConfig[i]);
		}
	}

	/// <summary>
	/// The label text acts as the card state: unlock opens the outfit popup answered by
	/// OnBuyCallback, and Equip stores the costume as in use, saves and refreshes.
	/// </summary>
	public void OnButtonCallback(CostumeItemConfig config, CostumeItemDisplay display){
		currentlySelectedPrice = config.price;
		currentlySelected = config.ItemId;
		if (display.buttonLabel.text == "unlock") {
			PopupCore.instance.ShowOutfitNotif ("Get " + config.ItemId + " Outfit?", "Play \n" + config.gameToDownload, "Play", config.price.ToString (), OnBuyCallback);
		} else if (display.buttonLabel.text == "Equip") {
			playerdata.IsUsed = config.itemName.name;
			playerdata.Save ();
			Refresh ();
			AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Usage", config.itemName.name, 1L);
			MasterAudio.PlaySound (voCostume [UnityEngine.Random.Range (0, voCostume.Length)]);
		}
	}
	/// <summary>
	/// index is the popup button: 0 closes the popup, 1 unlocks for free and opens the
	/// cross-promoted app for three named costumes, 2 unlocks and deducts the stored price in gems.
	/// Both unlock paths refresh, hide the popup and raise UnLockCostume.
	/// </summary>
	public void OnBuyCallback(int index){
		if (index ==0) {
			ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup ();
		}
		if (index == 1) {
			playerdata.AddCostume (currentlySelected);
			Refresh ();
			ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup ();
			if(UnLockCostume != null){
				UnLockCostume ();
			}
			if (currentlySelected == "Safari") {
				ElnovexSingleton<CrossPromotions>.instance.LaunchOtherApp (PrefsKeyNames.BUNDLE_ID_SAFARI);
				AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Unlock", "Unlocked Safari via cross-promotion", 1L);
			}
			if (currentlySelected == "Bon Voyage") {
				ElnovexSingleton<CrossPromotions>.instance.LaunchOtherApp (PrefsKeyNames.BUNDLE_ID_BONVOYAGE);
				AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Unlock", "Unlocked Bon Voyage via cross-promotion", 1L);
			}
			if (currentlySelected == "Market Aisle") {
				ElnovexSingleton<CrossPromotions>.instance.LaunchOtherApp (PrefsKeyNames.BUNDLE_ID_MARKET_AISLE);
				AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Unlock", "Unlocked Market Aisle via cross-promotion", 1L);
			}
			if(playerdata.playerAdapter.costumes.Count >= 4){
				AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Unlock", "Unlocked all costumes", 1L);
			}

		}

		if (index == 2) {
			playerdata.AddCostume (currentlySelected);
			playerdata.DeductGems (currentlySelectedPrice);
			Refresh ();
			ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup ();
			AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Unlock", "Unlocked " + currentlySelected + " via cross-promotion", 1L);

			if (playerdata.playerAdapter.costumes.Count >= 4) {
				AnalyticsClass.Instance.SendEvent ("Game Statistics", "Costume Unlock", "Unlocked all costumes", 1L);
			}
			MasterAudio.PlaySound (voCostume [UnityEngine.Random.Range (0, voCostume.Length)]);
			if(UnLockCostume != null){
				UnLockCostume ();
			}
		}
	}

	public delegate void CostumeDelegate();
	/// <summary>
	/// Static, so listeners hear unlocks from every group display.
	/// </summary>
	public static event CostumeDelegate UnLockCostume;

	[SoundGroupAttribute]
	public string[] voCostume;

	public void UnUseItem(){
		Debug.Log (currentlyUsed);
		PlayerPrefs.SetInt (currentlyUsed, 0);
	}

	public void DoAnimation(){
		grid.GetComponent<DG.Tweening.DOTweenAnimation> ().DOPlay ();
	}
	public void OnCenter(GameObject costume){
		Debug.Log ("costume : " + costume.name);
	}
}
