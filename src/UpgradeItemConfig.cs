/*
 * Per-item upgrade data. UpgradeGroupDisplay indexes description and price by the item's current
 * level.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeItemConfig : ScriptableObject
{
	public string upgradeIconName;
	public string upgradeTitleName;
	public string itemCountName;
	public string lockIcon;
	public string[] description;
	public int[] price;
	public int gemToCoins;
	public int coinsPerGem;
	public float[] duration;


}
