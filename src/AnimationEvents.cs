using UnityEngine;

public class AnimationEvents : MonoBehaviour {

	public CharacterAnimator parentCharAnim;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Animation event receiver; parentCharAnim must be assigned or this throws.
	/// </summary>
	public void OnAnticipationEnd(){
		parentCharAnim.OnAnticipationEnd();
	}
}
