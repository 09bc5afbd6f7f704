/*
 * Asset listing purchasable powerups by name, price and sprite, plus one coin-per-gem rate shared
 * by all.
 */
using System;
using UnityEngine;

public class PowerupConfig : ScriptableObject {
	
	[Serializable]
	public class PowerupItem {
		
		public string itemName;
		
		public int price;
		
		public string spriteName;
		
	}
	
	public PowerupItem[] powerupItem;

	public int coinsPerGem;

}
