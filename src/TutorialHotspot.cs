/*
 * On each left click, casts a ray up to 1000 units from the controller's camera. If any hit is
 * this object, it notifies the controller and disables tutorial input.
 */
using UnityEngine;

public class TutorialHotspot : MonoBehaviour {

	public GameController gameController;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = gameController.cameraObj.ScreenPointToRay (Input.mousePosition);
			RaycastHit[] hits;		

			hits = Physics.RaycastAll (ray, 1000f);
		
			foreach (RaycastHit hit in hits) {
				if (hit.collider.gameObject == gameObject) {
					gameController.HotSpotPressed ();
					gameController.allowTutorialInput = false;
					return;
				}
			}
		}
	}
}
