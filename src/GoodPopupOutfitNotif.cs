/*
 * Enables the third button only when the player has enough gems for the integer on its label. It
 * checks when the manager announces "OutfitNotif-Popup" while this object is enabled.
 */
using UnityEngine;

public class GoodPopupOutfitNotif : GoodPopupWindow {
	[SerializeField]
	public UILabel outfitLabel;

    [SerializeField]
    public string outfitName;
	// Use this for initialization
	public void Start () {
    }

    public void OnEnable()
    {
        Elnovex.GoodPopupManager.OnPopupStarted += OnPopupStarted;
    }   

    public void OnDisable()
    {
        Elnovex.GoodPopupManager.OnPopupStarted -= OnPopupStarted;
    }

	public void CheckPrice()
	{
        GetPlayerData();
		int price = int.Parse(this.buttons[2].GetComponentInChildren<UILabel>().text);
		if (this.playerdata.HaveEnoughGems(price))
		{
			this.buttons[2].isEnabled = true;
		}
		else
		{
			this.buttons[2].isEnabled = false;
		}


	}
    public void OnPopupStarted(string popup)
    {
        // This matches because the manager names each spawned window after its prefab.
        if (popup == "OutfitNotif-Popup")
        {
            Debug.Log(this.name);
            this.CheckPrice();
        }
    }
}
