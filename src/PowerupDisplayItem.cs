/*
 * Holds one powerup slot's widgets plus the price and gem rate copied from config.
 */
using UnityEngine;

public class PowerupDisplayItem : MonoBehaviour {
	
	public UISprite icon;

	public UIButton buyButton;

	public UILabel itemCount;

	public int price;

	public int coinsPerGem;

}
