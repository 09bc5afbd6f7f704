/*
 * Treats the right half of the screen as one button, polled every frame.
 */
using UnityEngine;

namespace Rotorz.Demos.HatGuyDemo {
	public class HatGuyTouchButton : MonoBehaviour {
		[HideInInspector]
		public bool isButtonDown;
		[HideInInspector]
		public bool isPressed;

		private void Update(){

			isButtonDown = false;
			isPressed = false;
			// Only the first touch on the right half counts; isButtonDown is true only in the
			// frame that touch began.
			for (int i=0; i<Input.touchCount; i++){
				Touch touch = Input.GetTouch(i);
				if (touch.position.x > Screen.width / 2f){
					if (touch.phase == TouchPhase.Began){
						isButtonDown = true;
					}
					else {
						isButtonDown = false;
					}
					isPressed = true;
					break;
				}
			}

		}
	}
}
