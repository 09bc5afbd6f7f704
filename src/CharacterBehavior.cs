using System;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The player: steers toward the touch (or the tutorial's forced point), bounces up off the bubbles
/// she bursts, falls under the controller's gravity, flies straight up in empress for its time,
/// collects power-ups and the mystery box, moves the camera while she rises and ends the run when
/// she falls out of view.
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

	/// <summary>
	/// Upward speed a bubble gives (divided by the body's mass), added to her rise up to maxYVelocity,
	/// which is also her speed in empress.
	/// </summary>
	public float forceValue = 9f;
	/// <summary>
	/// Share of the sideways speed kept each physics step; the rest moves toward lerpVal times the
	/// distance to the target x.
	/// </summary>
	public float frictionFactor = 0.8f;
	public float maxYVelocity = 14f;
	public float lerpVal = 8f;
	/// <summary>
	/// Her sideways speed: the anticipation pose leans right when positive, left otherwise.
	/// </summary>
	public float leanBias;

	public bool hasEmpressHorizontalLock;
	public bool hasForcedMousePos;
	public Vector3 forcedMousePos;

	public GameObject[] empressItems;
	public GameObject glow;
	[SoundGroup]
	public string empressSfx;

	float targetX;
	float flightTime;
	float flightTimer;
	bool paused;
	bool heldKinematic;
	bool heldByTutorial;
	bool rising;
	bool launched;
	Vector3 heldVelocity;

	bool Flying
	{
		get { return charState == CharacterState.EMPRESS || charState == CharacterState.FORCE_EMPRESS; }
	}

	TimerIcon.TimerIconType FlightIcon
	{
		get { return charState == CharacterState.EMPRESS ? TimerIcon.TimerIconType.EMPRESS : gameController.initBoostType; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Physics.gravity = new Vector3(0f, gameController.gravityValue, 0f);
		targetX = transform.position.x;
		// She waits for the countdown.
		PausePlayer(true);
	}

	void Update()
	{
		if (Flying)
		{
			flightTimer += gameController.masterTimeDelta;
			gameController.tim.UpdateTimer(FlightIcon, flightTimer / flightTime);
			if (flightTimer >= flightTime)
			{
				EndFlight();
			}
		}
		if (Input.touchCount > 0 && !paused && !hasEmpressHorizontalLock)
		{
			targetX = gameController.cameraObj.ScreenToWorldPoint(Input.mousePosition).x;
		}
	}

	void FixedUpdate()
	{
		if (paused)
		{
			return;
		}
		// The tutorial holds her while it shows a step or counts down.
		if (gameController.currentState == GameController.GameState.TUTORIAL)
		{
			ownBody.isKinematic = heldByTutorial = true;
			return;
		}
		if (heldByTutorial)
		{
			heldByTutorial = ownBody.isKinematic = false;
		}
		if (ownBody.isKinematic)
		{
			return;
		}

		Vector3 v = ownBody.velocity;
		if (hasForcedMousePos)
		{
			targetX = forcedMousePos.x;
			if (!launched)
			{
				// Let go toward the tapped bubble: a jump that carries her one unit above it.
				launched = true;
				float height = forcedMousePos.y - transform.position.y + 1f;
				if (height > 0f)
				{
					v.y = (float)Math.Sqrt(-2f * Physics.gravity.y * height);
					Rise();
				}
			}
		}
		float bound = gameController.screenBoundingValue;
		targetX = Mathf.Clamp(targetX, -bound, bound);
		v.x = v.x * frictionFactor + (targetX - transform.position.x) * lerpVal * (1f - frictionFactor);
		leanBias = v.x;
		if (Flying)
		{
			v.y = maxYVelocity;
		}
		ownBody.velocity = v;

		if (rising && v.y < 0f)
		{
			rising = false;
			charAnim.PlayFall();
			gameController.ShouldMoveCam(false, false);
			if (gameController.IsGameInTutorial())
			{
				HaltForTutorial();
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		GameObject go = other.gameObject;
		PowerupPickup pickup = go.GetComponent<PowerupPickup>();
		if (other.tag == "Bubble")
		{
			if (charState == CharacterState.NORMAL && !ownBody.isKinematic)
			{
				Bounce();
			}
		}
		else if (pickup != null)
		{
			switch (pickup.myType)
			{
				case PowerupPickup.PowerupType.EMPRESS: gameController.ActivateEmpress(); break;
				case PowerupPickup.PowerupType.MAGNET: gameController.ActivateMagnet(); break;
				case PowerupPickup.PowerupType.PARTY: gameController.ActivatePartyTime(); break;
				case PowerupPickup.PowerupType.KACHING: gameController.ActivateKaching(); break;
			}
			gameController.DespawnFX(go);
		}
		else if (other.tag == "MysteryBox")
		{
			gameController.GetMysteryBox();
		}
		else if (go == gameController.stopCamTrigger)
		{
			gameController.finalStopCam = true;
		}
		else if (other.tag == "GameOver")
		{
			PausePlayer(true);
			gameController.ChangeGameState(GameController.GameState.END);
		}
		else if (Array.IndexOf(gameController.tutorialStops, go) >= 0 && gameController.IsGameInTutorial())
		{
			HaltForTutorial();
		}
	}

	/// <summary>
	/// A pause holds her still with the animator stopped. A forced resume (the pause menu) gives back
	/// the motion she had; any other resume lets her go from rest.
	/// </summary>
	public void PausePlayer(bool isPaused, bool forced = false)
	{
		charAnim.anneAnimator.speed = isPaused ? 0f : 1f;
		if (isPaused == paused)
		{
			return;
		}
		paused = isPaused;
		if (isPaused)
		{
			heldVelocity = ownBody.velocity;
			heldKinematic = ownBody.isKinematic;
			ownBody.velocity = Vector3.zero;
			ownBody.isKinematic = true;
		}
		else
		{
			ownBody.isKinematic = forced && heldKinematic;
			ownBody.velocity = forced ? heldVelocity : Vector3.zero;
		}
	}

	/// <summary>
	/// A jump straight up at force times forceValue.
	/// </summary>
	public void ForceJump(float force)
	{
		ownBody.velocity = new Vector3(0f, forceValue * force / ownBody.mass, 0f);
		charAnim.PlayAnticipation(RiseAnimationType.REACH);
		Rise();
	}

	/// <summary>
	/// The queued boost: an empress flight of the given seconds without the transformation.
	/// </summary>
	public void ForceEmpress(float duration)
	{
		ChangeCharState(CharacterState.FORCE_EMPRESS);
		Fly(duration);
	}

	/// <summary>
	/// Leaving a flight takes its timer icon off.
	/// </summary>
	public void ChangeCharState(CharacterState newState)
	{
		if (Flying && newState != charState)
		{
			gameController.tim.UpdateTimer(FlightIcon, 2f);
		}
		charState = newState;
	}

	/// <summary>
	/// The empress flight after the transformation, as long as the empress upgrade level gives: the
	/// level indexes the duration table, held to its bounds, as for the other power-ups.
	/// </summary>
	public void DoEmpress()
	{
		float[] durations = gameController.empressConfig.duration;
		ChangeCharState(CharacterState.EMPRESS);
		Fly(durations[Mathf.Clamp(gameController.pd.theEmpressLevel, 0, durations.Length - 1)]);
	}

	public void EnDisableEmpressItems(bool enable)
	{
		foreach (GameObject item in empressItems)
		{
			item.SetActive(enable);
		}
		if (!enable)
		{
			glow.SetActive(false);
		}
	}

	public void SetTargetXValue(float x)
	{
		targetX = x;
	}

	public void ShowGlow()
	{
		glow.SetActive(true);
	}

	public void PlayEmpressSfx()
	{
		MasterAudio.PlaySound(empressSfx);
	}

	void Fly(float duration)
	{
		flightTime = duration;
		flightTimer = 0f;
		charAnim.PlayEmpress();
		EnDisableEmpressItems(true);
		Rise();
	}

	void EndFlight()
	{
		ChangeCharState(CharacterState.NORMAL);
		hasEmpressHorizontalLock = false;
		EnDisableEmpressItems(false);
	}

	void Bounce()
	{
		Vector3 v = ownBody.velocity;
		v.y = Math.Min(Math.Max(v.y, 0f) + forceValue / ownBody.mass, maxYVelocity);
		ownBody.velocity = v;
		hasForcedMousePos = launched = false;
		charAnim.PlayAnticipation((RiseAnimationType)UnityEngine.Random.Range(0, 3));
		Rise();
	}

	void Rise()
	{
		rising = true;
		gameController.finalStopCam = false;
		gameController.ShouldMoveCam(true, false);
	}

	/// <summary>
	/// Stops her where she is and lets the controller show its next tutorial step (or end the
	/// tutorial, which lets her go again).
	/// </summary>
	void HaltForTutorial()
	{
		if (Flying)
		{
			EndFlight();
		}
		hasForcedMousePos = launched = rising = false;
		ownBody.velocity = Vector3.zero;
		ownBody.isKinematic = true;
		charAnim.anneAnimator.speed = 0f;
		gameController.ShowNextTutorial();
	}
}
