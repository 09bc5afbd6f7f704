/*
 * Asset describing one costume: its display texts, button sprite names, unlocking level and price,
 * with its id taken from the referenced asset's name.
 */
using UnityEngine;
using System;
[Serializable]
public class CostumeItemConfig : ScriptableObject {
	public CostumeItemConfig itemName;
	public string spriteLockCostumeName;
	public string spriteCostumeName;
	public string activeButtonName;
	public string disableButtonName;
	public string levelName;
	public string costumeName;
	public string costumeDescription;
	public string gameToDownload;
	public int price;

	public string ItemId{
		get{return itemName.name;}
	}
}
