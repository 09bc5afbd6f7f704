/*
 * Switches a character Animator straight into named states; a fixed-time crossfade of 0 makes each
 * switch instant. Update maps keys Z, X, C, V, B, N and L to these for manual triggering, and M
 * logs whether layer 0 is in "Falling". PlayAnticipation records a rise type, which
 * OnAnticipationEnd later reads to choose the pose that follows.
 */
using UnityEngine;

public class CharacterAnimator : MonoBehaviour
{
	public Animator anneAnimator = null;
	/// <summary>
	/// Set by PlayAnticipation and read only by OnAnticipationEnd.
	/// </summary>
	CharacterBehavior.RiseAnimationType animationType;
	public CharacterBehavior charBehavior = null;
	
	private void Start()
	{
	
	}
	
	private void Update()
	{
		//HAPPY
		if (Input.GetKeyDown(KeyCode.Z))
		{
			PlayAnticipation(CharacterBehavior.RiseAnimationType.REACH);
		}
		
		if (Input.GetKeyDown(KeyCode.X))
		{
			PlaySplit();
		}
		
		if (Input.GetKeyDown(KeyCode.C))
		{
			PlayTwist();
		}
		
		if (Input.GetKeyDown(KeyCode.V))
		{
			PlayLeftPoint();
		}
		
		if (Input.GetKeyDown(KeyCode.B))
		{
			PlayRightPoint();
		}
		
		if (Input.GetKeyDown(KeyCode.N))
		{
			PlayFall();
		}
		
		//OTHERS
		if (Input.GetKeyDown(KeyCode.L))
		{
			PlayEmpress();
		}
		
		if (Input.GetKeyDown(KeyCode.M))
		{
			AnimatorStateInfo aInfo = anneAnimator.GetCurrentAnimatorStateInfo(0);
			
			Debug.Log("Do Stuff Here " + aInfo.IsName("Falling"));	
		}
	}
	
	public void PlayAnticipation(CharacterBehavior.RiseAnimationType animType)
	{
		anneAnimator.CrossFadeInFixedTime("Anticipation", 0f);
		this.animationType = animType;
	}
	
	public void PlaySplit()
	{
		anneAnimator.CrossFadeInFixedTime("AirTimeSplit", 0f);
	}
	
	public void PlayTwist()
	{
		anneAnimator.CrossFadeInFixedTime("AirTwist", 0f);
	}
	
	public void PlayLeftPoint()
	{
		anneAnimator.CrossFadeInFixedTime("AirTimePointLeft", 0f);
	}
	
	public void PlayRightPoint()
	{
		anneAnimator.CrossFadeInFixedTime("AirTimePointRight", 0f);
	}
	
	public void PlayFall()
	{
		anneAnimator.CrossFadeInFixedTime("StartFall", 0f);
	}
	
	public void PlayFlip()
	{
		anneAnimator.CrossFadeInFixedTime("AirTimeFlip", 0f);
	}
	
	public void PlayEmpress()
	{
		anneAnimator.CrossFadeInFixedTime("Empress", 0f);
	}
	
	public void PlayEmpressLoop()
	{
		Debug.Log("do empress loop");
		anneAnimator.CrossFadeInFixedTime("Empress Loop", 0f);
	}
	
	/// <summary>
	/// Chooses the follow-up pose from the stored rise type; a type with no case here plays
	/// nothing.
	/// </summary>
	public void OnAnticipationEnd()
	{
		switch (animationType)
		{
			case CharacterBehavior.RiseAnimationType.REACH:
			{
				// A leanBias of zero counts as left, so only a positive bias points right.
				if (charBehavior.leanBias <= 0)
				{
					PlayLeftPoint();
				}
				else
				{
					PlayRightPoint();
				}
				
				break;
			}
			
			case CharacterBehavior.RiseAnimationType.SPLIT:
			{
				PlaySplit();
				
				break;
			}
			
			case CharacterBehavior.RiseAnimationType.TWIST:
			{
				PlayTwist();
				
				break;
			}
		}
	}
}
