/*
 * Destroys this object when a collider tagged Player enters its trigger.
 */
using UnityEngine;

namespace Rotorz.Demos.HatGuyDemo {
	public class HatGuyDiamond : MonoBehaviour {

		private void OnTriggerEnter (Collider collider){
			if(collider.CompareTag("Player")){
				Destroy (gameObject);
			}
		}

	}
}
