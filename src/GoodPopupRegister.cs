using UnityEngine;

/// <summary>
/// A registration window with the verification window's fields and no added logic.
/// </summary>
public class GoodPopupRegister : GoodPopupVerify {
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
