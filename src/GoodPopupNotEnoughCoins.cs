/*
 * Enables the second button only when the player has enough gems for the number shown on it. The
 * check runs each time the manager announces one of four prefab names. The handler is subscribed
 * only while this object is enabled.
 */
using UnityEngine;

public class GoodPopupNotEnoughCoins : GoodPopupWindow
{
	[SerializeField]
	public UILabel gem;
    public void OnEnable()
    {
        Elnovex.GoodPopupManager.OnPopupStarted += OnPopupStarted;
    }   

    public void OnDisable()
    {
        Elnovex.GoodPopupManager.OnPopupStarted -= OnPopupStarted;
    }
    // Use this for initialization
	void Start () {
	}

    public void CheckPrice()
    {
        GetPlayerData();
        Debug.Log(" price : " + this.buttons[1].GetComponentInChildren<UILabel>().text);
        string buttontext = this.buttons[1].GetComponentInChildren<UILabel>().text;

        // A label reading "OK" carries no price, so the button keeps its state; any other text
        // must parse as an integer.
        if (buttontext == "OK") return;

        int price = int.Parse(this.buttons[1].GetComponentInChildren<UILabel>().text);
        if (this.playerdata.HaveEnoughGems(price))
        {
            this.buttons[1].isEnabled = true;
        }
        else
        {
            this.buttons[1].isEnabled = false;
        }
    }

    public void OnPopupStarted(string popup)
    {
        if (popup == "NotEnoughCoins-Popup" || popup == "GenericUseGem-Popup" || popup == "GenericUseCoinsAndGems-Popup" || popup == "GenericUseCoins-Popup")
        {
            this.CheckPrice();
        }
    }


}
