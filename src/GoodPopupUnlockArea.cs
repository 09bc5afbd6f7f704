/*
 * Enables the popup's second button only when the player holds enough gems for the price shown on
 * that button's label. It rechecks at Start and whenever the manager announces the unlock popup.
 */
using UnityEngine;
using Elnovex;

public class GoodPopupUnlockArea : GoodPopupWindow
{

    [SerializeField]
    public UILabel gem;

    public void OnEnable()
    {
        GoodPopupManager.OnPopupStarted += OnPopupStarted;
    }

    public void OnDisable()
    {
        GoodPopupManager.OnPopupStarted -= OnPopupStarted;
    }

    public void Start()
    {
        CheckPrice();
    }

    public void CheckPrice()
    {
        GetPlayerData();

        // The label must hold a plain integer, because int.Parse throws otherwise.
        int price = int.Parse(buttons[1].GetComponentInChildren<UILabel>().text);

        if (playerdata.HaveEnoughGems(price))
        {
            buttons[1].isEnabled = true;
        }
        else
        {
            buttons[1].isEnabled = false;
        }
    }

    public void OnPopupStarted(string popup)
    {
        if (popup == "Unlock-Popup")
        {
            Debug.Log(name);
            CheckPrice();
        }
    }

}
