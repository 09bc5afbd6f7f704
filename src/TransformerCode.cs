/*
 * Drives a transform animation. Start hides the animator's object, TriggerTransform shows it and
 * fires "transform", and TransformEnd fires "idle" and hides it again. The remaining public
 * methods forward to the game controller and its player.
 */
using UnityEngine;

public class TransformerCode : MonoBehaviour {

	public Animator ownAnimator;
	public GameController gc;
	public Animator[] childAnimators;

	// Use this for initialization
	void Start () {
		ownAnimator.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PauseAnimations(bool isPaused)
	{
		if (isPaused) {
			// Speed 0 freezes this animator and every child animator; passing false restores speed
			// 1.
			ownAnimator.speed = 0;
			foreach (Animator anim in childAnimators) {
				anim.speed = 0;
			}
		} else {
			ownAnimator.speed = 1;
			foreach (Animator anim in childAnimators) {
				anim.speed = 1;
			}
		}
	}

	public void TriggerTransform()
	{
		ownAnimator.gameObject.SetActive (true);
		ownAnimator.SetTrigger ("transform");
	}

	public void StartEmpressAnim()
	{
		gc.CallEmpress ();
	}

	public void StartGlowMusic()
	{
		gc.player.ShowGlow ();
	}

	public void PlayEmpressSfx()
	{
		gc.player.PlayEmpressSfx ();
	}

	public void TransformEnd()
	{
		ownAnimator.SetTrigger ("idle");
		ownAnimator.gameObject.SetActive (false);
	}
}
