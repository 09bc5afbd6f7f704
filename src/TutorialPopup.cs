using UnityEngine;

/// <summary>
/// Holds the label that shows tutorial instructions.
/// </summary>
public class TutorialPopup : MonoBehaviour {

	public UILabel instructionsText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
