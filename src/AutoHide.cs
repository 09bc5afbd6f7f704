using UnityEngine;
using Elnovex;
public class AutoHide : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The Escape key, the Android back button, closes the current popup.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GoodPopupManager.instance.HidePopup();
		}
	}
}
