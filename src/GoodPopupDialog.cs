/*
 * Dialog whose Text setter writes the given string upper-cased into its label.
 */
using System;
using UnityEngine;

public class GoodPopupDialog : MonoBehaviour {
	[SerializeField]
	private UILabel dialogLabel;
	
	public string Text {
		set {
			dialogLabel.text = value.ToUpper ();
		}
	}
}
