/*
 * Runs one bubble's shrink-and-grow phasing loop and its bouncing and spinning. Phasing is a timed
 * chain: StartPhase runs FadeOut, which shrinks the bubble from maxScale to minScale over
 * fadeTime. It then waits invisibleTime before StartPhaseIn runs FadeIn, which grows it back and
 * waits solidTime before calling StartPhase again. Timing uses the controller's masterTimeDelta
 * when a controller is set, and Time.deltaTime otherwise. Update moves and rotates the bubble only
 * while its mesh is on screen and a controller exists. IsPartying changes maxScale, which the
 * fades read on every step.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class Bubble : MonoBehaviour
{
	public enum PhasingState
	{
		VISIBLE,
		FADING_OUT,
		INVISIBLE,
		FADING_IN
	}
	
	public GameController gameController = null;
	public int moveDirection = 1;
	public float moveSpeed = 5f;
	public float maxRangeForMovement = 1f;
	public bool isMovingType = false;
	public bool isHorizontal = false;
	/// <summary>
	/// Distance travelled since the last reversal; it is reset to zero on every bounce.
	/// </summary>
	float currMoveCounter = 0f;
	/// <summary>
	/// Horizontal half-width and vertical floor used when no controller supplies its own bounds.
	/// </summary>
	float ownScreenBoundingValue = 2.6f;
	float ownLowestBubbleValue = 1f;
	public bool isPhasing = false;
	public float invisibleTime = 3f;
	public float solidTime = 3f;
	public float fadeTime = 1f;
	public float maxScale = 1f;
	public float minScale = 0.2f;
	public float startInviOffset = 0f;
	float inviTimer = 0f;
	public PhasingState currPhaseState = PhasingState.VISIBLE;
	public Sector mySector = null;
	public SpriteRenderer mySprite = null;
	public Collider myCollider = null;
	public float rotateValue = 10f;
	public GameObject meshObject;
	public MeshRenderer meshRender;
	public bool hasChanged = false;
	public GameObject sparkles;
	public bool isTutorialBubble;
	public bool shouldDisableMesh = false;
	public GameObject[] disabledItems;
	public int tutorialIndex = 0;
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
		// Drops any pending StartPhase or StartPhaseIn call, so the phasing loop halts while the
		// object is disabled.
		CancelInvoke();
	}
	
	void Start ()
	{
		// With a controller set, Start leaves phasing alone, and ManualStartPhasing must be called
		// from outside.
		if (gameController == null)
		{//If this is being run from a menu
			ManualStartPhasing();
		}
	}
	
	public void ManualStartPhasing()
	{
		if (isPhasing)
		{
			// The first fade is delayed by startInviOffset, so bubbles with different offsets
			// phase out of step.
			Invoke("StartPhase", startInviOffset);
		}
	}
	
	void StartPhase()
	{
		if (gameObject != null || !gameObject.activeSelf)
		{
			StartCoroutine("FadeOut");
		}
	}
	
	IEnumerator FadeOut()
	{
		float fadeOutTimer = 0f;
		
		while (fadeOutTimer < fadeTime)
		{
			// Uses the controller's time step, or the frame's in a menu without one.
			fadeOutTimer += gameController != null ? gameController.masterTimeDelta : Time.deltaTime;
			
			float pct = fadeOutTimer / fadeTime;
			pct = Mathf.Clamp(pct, 0, 1);
			// Linear shrink. With maxScale 1, minScale 0.2 and pct 0.5, the scale is 1 - 0.5 * 0.8
			// = 0.6.
			float newScaleValue = maxScale - pct * (maxScale - minScale);
			
			transform.localScale = new Vector3(newScaleValue, newScaleValue, newScaleValue);
			
			yield return new WaitForEndOfFrame();
		}
		
		// Once fully shrunk, the bubble waits invisibleTime before growing again.
		Invoke("StartPhaseIn", invisibleTime);
		StopCoroutine("FadeOut");
	}
	
	void StartPhaseIn()
	{
		if (gameObject != null || !gameObject.activeSelf)
		{
			StartCoroutine("FadeIn");
		}
	}
	
	IEnumerator FadeIn()
	{
		float fadeInTimer = 0f;
		
		while (fadeInTimer < fadeTime)
		{
			fadeInTimer += gameController != null ? gameController.masterTimeDelta : Time.deltaTime;
			
			float pct = fadeInTimer / fadeTime;
			pct = Mathf.Clamp(pct, 0, 1);
			// Mirrors FadeOut. With the same values and pct 0.25, the scale is 0.2 + 0.25 * 0.8 =
			// 0.4.
			float newScaleValue = minScale + pct * (maxScale - minScale);
			
			transform.localScale = new Vector3(newScaleValue, newScaleValue, newScaleValue);
			
			yield return new WaitForEndOfFrame();
		}

		// Queues the next shrink after solidTime, so the cycle repeats until the Invokes are
		// cancelled.
		Invoke("StartPhase", solidTime);
		StopCoroutine("FadeIn");
	}
	
	private void Update()
	{
		float sBV = ownScreenBoundingValue;
		float lBV = ownLowestBubbleValue;
		
		if (gameController != null)
		{
			sBV = gameController.screenBoundingValue;
			lBV = gameController.lowestBubbleValue;
		}
		
		// An off-screen bubble neither moves nor rotates, and its travel counter pauses.
		if (!meshRender.isVisible)
		{
			return;
		}
		
		//MOVE ME
		if (isMovingType && gameController != null)
		{
			if (isHorizontal)
			{
				transform.position += new Vector3(moveSpeed * gameController.masterTimeDelta * moveDirection, 0f, 0f);
		
				currMoveCounter += moveSpeed * gameController.masterTimeDelta;
		
				// Past either screen edge, the bubble is snapped back onto the edge and sent the
				// other way.
				if (transform.position.x > sBV)
				{
					transform.position = new Vector3(sBV, transform.position.y, transform.position.z);
					moveDirection *= -1;
					currMoveCounter = 0f;
				}
				else if (transform.position.x < -sBV)
				{
					transform.position = new Vector3(-sBV, transform.position.y, transform.position.z);
					moveDirection *= -1;
					currMoveCounter = 0f;
				}
				else if (currMoveCounter > maxRangeForMovement)
				{
					moveDirection *= -1;
					currMoveCounter = 0f;
				}
			}
			else
			{
				transform.position += new Vector3(0f, moveSpeed * gameController.masterTimeDelta * moveDirection, 0f);
				
				currMoveCounter += moveSpeed * gameController.masterTimeDelta;
				
				// Vertical motion is clamped only at the floor; upward travel is limited only by
				// maxRangeForMovement.
				if (transform.position.y < lBV)
				{
					transform.position = new Vector3(transform.position.x, lBV, transform.position.z);
					moveDirection *= -1;
					currMoveCounter = 0f;
				}
				else if (currMoveCounter > maxRangeForMovement)
				{
					moveDirection *= -1;
					currMoveCounter = 0f;
				}
			}
		}
		
		//ROTATE ME
		if (gameController != null)
		{
			meshObject.transform.Rotate(new Vector3(0f, rotateValue * gameController.masterTimeDelta, 0f));
		}
		
	}
	
	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "GameOver")
		{
			gameController.DespawnFX(gameObject);
		}
	}
	
	public void IsPartying(bool amIPartying)
	{
		if (amIPartying)
		{
			// A raised maxScale makes later fades grow to 1.25 instead of 1.
			maxScale = 1.25f;
			
			if (!isPhasing)
			{
				transform.localScale = new Vector3(maxScale, maxScale, maxScale);
			}
			else
			{
				// While phasing, the current size is scaled so the bubble keeps its place in the
				// fade, for example 0.6 becomes 0.75.
				transform.localScale *= 1.25f;
			}
			
			sparkles.SetActive(true);
		}
		else
		{
			maxScale = 1f;
			
			if (!isPhasing)
			{
				transform.localScale = new Vector3(maxScale, maxScale, maxScale);
			}
			else if (transform.localScale.x > maxScale)
			{
				transform.localScale = new Vector3(maxScale, maxScale, maxScale);
			}
			
			sparkles.SetActive(false);
		}
	}
	
	public void ChangeMaterial(Material newMat)
	{
		meshRender.material = newMat;
	}
}
