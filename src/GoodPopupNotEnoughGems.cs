/*
 * Enables the second button only when the player has enough coins for the integer on its label,
 * checking once in Start.
 */
using UnityEngine;

public class GoodPopupNotEnoughGems : GoodPopupWindow{

	// Use this for initialization
	void Start () {
        this.CheckPrice();
	}
    public void CheckPrice()
    {
        int price = int.Parse(this.buttons[1].GetComponentInChildren<UILabel>().text);
        if (this.playerdata.HaveEnoughCoins(price))
        {
            this.buttons[1].isEnabled = true;
        }
        else
        {
            this.buttons[1].isEnabled = false;
        }
    }
}
