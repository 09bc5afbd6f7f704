/*
 * References one item's UI widgets and records whether it is currently equipped.
 */
using UnityEngine;

public class BoosterItemDisplay : MonoBehaviour {

	public UIButton counterbutton;

	public UILabel counter;

	public UISprite icon;

	public GameObject glow;

	public UIButton buyButton;

	public UILabel equipped;

	public bool isEquipped;

}
