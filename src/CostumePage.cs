/*
 * Lets a page trigger a refresh of its costume group display.
 */
using UnityEngine;

public class CostumePage : MonoBehaviour {
	[SerializeField] CostumeGroupDisplay upgradeGroup;

	void Start () {
	}

	void Update () {

	}

	public void Evaluate(){
		upgradeGroup.Refresh ();
	}
}
