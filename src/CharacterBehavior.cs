using UnityEngine;

/// <summary>
/// The player: steers toward the touch, bounces off bubbles, falls, and flies up in empress.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
	public enum CharacterState { NORMAL, PRE_EMPRESS, EMPRESS, FORCE_EMPRESS }

	public enum RiseAnimationType { REACH, SPLIT, TWIST }

	public static CharacterBehavior Instance { get; private set; }

	public GameController gameController;
	public CharacterAnimator charAnim;
	public Rigidbody ownBody;
	public CharacterState charState;

	public float forceValue;
	public float frictionFactor;
	public float maxYVelocity;
	public float lerpVal;
	public float leanBias;

	public bool hasEmpressHorizontalLock;
	public bool hasForcedMousePos;
	public Vector3 forcedMousePos;

	void Awake()
	{
		Instance = this;
	}

	public void PausePlayer(bool isPaused, bool forced = false)
	{
	}

	public void ForceJump(float force)
	{
	}

	public void ForceEmpress(float duration)
	{
	}

	public void ChangeCharState(CharacterState newState)
	{
		charState = newState;
	}

	public void DoEmpress()
	{
	}

	public void EnDisableEmpressItems(bool enable)
	{
	}

	public void SetTargetXValue(float x)
	{
	}

	public void ShowGlow()
	{
	}

	public void PlayEmpressSfx()
	{
	}
}
