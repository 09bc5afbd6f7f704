/*
 * NGUI widget references for one upgrade row, filled by UpgradeGroupDisplay. itemCount holds the
 * level pip sprites, and level n marks the first n minus one of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeItemDisplay : MonoBehaviour
{
	[SerializeField] public UISprite icon;
	[SerializeField] public UILabel upgradeLabel;
	[SerializeField] public UILabel description;
	[SerializeField] public UILabel price;
	[SerializeField] public UIButton priceButton;
	[SerializeField] public UISprite lockIcon;
	[SerializeField] public GameObject itemCountParent;
	[SerializeField] public List<UISprite> itemCount;
}
