/*
 * Drives a mystery box screen. Enabling it resets the buttons and plays the intro, and tapping
 * sends WAIT to a PlayMaker FSM. Opening plays the box animation and, after animationDelay
 * seconds, shows the reward and the OK button.
 */
using UnityEngine;
using Subscription;

public class ShockUIMysteryBox : MonoBehaviour {
	public PlayMakerFSM mysFSM;
	public UIButton tapToOpenButton;
	public UIButton okButton;

	public UILabel title;
	public UILabel body;

	public Animator boxAnimator;
	public Animator rewardAnimator;

	public Sprite[] rewardSprite;

	public float animationDelay;

	void OnEnable()
	{
		boxAnimator.SetTrigger ("playInitAnim");
		okButton.gameObject.SetActive (false);
		rewardAnimator.gameObject.SetActive (false);
		tapToOpenButton.gameObject.SetActive(true);

	}

	void OnDisable()
	{

	}

	public void OnOpenMysteryBox(){

		mysFSM.Fsm.Event ("WAIT");
		tapToOpenButton.gameObject.SetActive(false);
	}

	public void PlayOpenBoxAnim(bool hasRealWorld){

		Debug.Log("hasRealWorld: " +hasRealWorld);

		boxAnimator.SetTrigger ("playOpenAnim");
		// Invoke finds the method by its name, so renaming PlayShowRewardAnim stops the reward
		// from appearing.
		Invoke("PlayShowRewardAnim", animationDelay);
	}

	public void PlayShowRewardAnim()
	{
		okButton.gameObject.SetActive (true);
		rewardAnimator.gameObject.SetActive (true);
		rewardAnimator.SetTrigger ("playRewardAnim");

	}

	public void ResetAnim()
	{
		// Each state is rewound to its first frame on layer 0.
		boxAnimator.Play ("playInitAnim", 0, 0f);
		boxAnimator.Stop ();

		boxAnimator.Play ("playOpenAnim", 0, 0f);
		boxAnimator.Stop ();

		Debug.Log ("RESETANIM");
	}
}
