/*
 * Asset describing one shop item: its kind, inventory slot, effect value, coin price and
 * gem-to-coin rate.
 */
using UnityEngine;

public class BoosterItemConfig : ScriptableObject {

	public string iconActive;
	
	public string iconNormal;
	
	public enum ItemName {
		BOOSTER,
		MULTIPLIER
	};
	
	public ItemName itemName;
	
	public int itemIndex;
	
	public float boostTime;
	
	public float scoreMultiplier;
	
	public int price;

	public int coinsPerGem;

}
