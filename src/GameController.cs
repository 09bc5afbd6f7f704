/*
 * Runs one round of a Unity climbing game. Start reads saved player data and the chosen area, then
 * stacks pooled sector content (bubbles, coins, mystery boxes, powerup pickups) above the player
 * and keeps adding more as the player rises. DoInitialBubbles hands off to CountdownToStart, which
 * switches the state to GAME and then boosts or launches the player. Every frame Update sets
 * masterTimeDelta, which is zero while paused; the powerup timers and the camera in LateUpdate run
 * on it, so a pause freezes all of them. ChangeGameState(END) saves scores and schedules
 * CheckContinue, which leads to a gem continue, a mystery box popup or DoGameOver, whose callbacks
 * load other scenes. The tutorial runs while the first-run prefs key is absent or forceTutorial is
 * set; it blocks pausing and steps through TutorialStep entries using hot spots.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using Elnovex;
using Facebook.Unity;
using UnityEngine.Events;
using Subscription;
using System;
using Google2u;
using ShockUI;
using UnityEngine.SceneManagement;
using MadLevelManager;
using PathologicalGames;

/// <summary>
/// Per-area sector configuration. SetupInitialBubbles matches name against levelName and turns the
/// tiers into the set of sector prefab names that area may spawn.
/// </summary>
[System.Serializable]
public class SectorSetup
{
	public string name;
	public SectorTierSetup[] tiers;
}

/// <summary>
/// One tier's inclusive index range. The tier number in the generated key is the tier's 1-based
/// position in the tiers array, so the second tier with startIdx 0 and endIdx 1 admits 2_0 and 2_1.
/// </summary>
[System.Serializable]
public class SectorTierSetup
{
	public string tierName;
	public int startIdx;
	public int endIdx;
}

public class GameController : MonoBehaviour
{
	#region VARIABLES
	public delegate void AfterGamePlayDelegate();
	/// <summary>
	/// Raised from GameOverCallback only on the area-select path, and only while the first-run key
	/// is still absent.
	/// </summary>
	public static event AfterGamePlayDelegate AfterGamePlay;

	public enum PowerupType {EMPRESS, MAGNET, PARTY, KACHING}

	/// <summary>
	/// When false, SetupInitialBubbles spawns nothing but still marks setup done, so the countdown
	/// starts anyway.
	/// </summary>
	public bool shouldGenerateBubbles = true;

	[HideInInspector]
	public GameObject farthestBubble;
	public CharacterBehavior player;
	public SpawnPool bubblePool;
	public Camera cameraObj;
	/// <summary>
	/// ChangeDist raises distBetweenBubbles and xDistBetweenBubbles by deltaDist and deltaXDist per
	/// call and caps them at these maxima. The sector spawner in this class places elements from
	/// prefab positions instead.
	/// </summary>
	public float maxDistBetweenBubbles = 2.0f;
	public float minDistBetweenBubbles = 1.2f;
	public float distBetweenBubbles = 2.0f;
	/// <summary>
	/// While the player is closer than this to farthestBubble, whole sectors keep being stacked on
	/// top.
	/// </summary>
	public float distToCreateBubble = 30.0f;
	public float deltaDist = 0.05f;
	public float maxXDistVariation = 3.26f;
	public float worldXMax = 2.6f;
	public float xDistBetweenBubbles = 1.0f;
	public float deltaXDist = 0.02f;

	/// <summary>
	/// Player-minus-camera offset captured by ShouldMoveCam. LateUpdate aims the camera at the
	/// player's y plus this offset's y.
	/// </summary>
	private Vector3 positionDiff;
	public bool transformBaseTransform = false;
	private bool shouldMoveCam;
	/// <summary>
	/// Length of the cycle of camFallTimer while the camera follows the player downward.
	/// </summary>
	public float camTimeToFollowFall = 0.5f;
	public float screenBoundingValue = 2.99f;
	public UILabel scoreLabel;
	private float camFallTimer = 0f;

	public float lowestBubbleValue = 1.0f;

	/// <summary>
	/// Camera y at Start. LateUpdate lerps the camera back toward this height whenever it drops
	/// below it.
	/// </summary>
	private float baseCamPoint;
	private bool shouldSpawnMoving = false;

	public float coinDistFromBubble = 1.48f;

	public enum GameState {START, TUTORIAL, GAME, PAUSE, END};
	[HideInInspector]
	public GameState currentState;
	private int playerScore = 0;
	private int totalCoins = 0;
	public UILabel totalCoinsLabel;

	[HideInInspector]
	public bool isMagnetActive = false;
	private float magnetTimer = 0.0f;
	public float magnetDuration = 5.0f;

	[HideInInspector]
	public bool isPartying = false;
	private float partyTimer = 0.0f;
	public float partyDuration = 8.0f;
	public float partyBubbleScaleValue = 1.2f;
	public float partyBubbleScoreMult = 2.0f;

	[HideInInspector]
	public bool isKachinging = false;
	private float kachingTimer = 0.0f;
	public float kachingDuration = 8.0f;

	[HideInInspector]
	public bool finalStopCam = false;
	public GameObject stopCamTrigger;

	public List<Sector> sectorPrefabs;
	public Sector tutorialSector;

	/// <summary>
	/// Camera lerp rate per second, multiplied by masterTimeDelta. At 10 and a 0.016 s frame the
	/// camera closes 16% of the gap that frame.
	/// </summary>
	public float lerpValue = 10.0f;
	/// <summary>
	/// Vertical gap between the previous top (farthestBubble) and the lowest element of the next
	/// sector.
	/// </summary>
	public float sectorGapValue = 2.5f;
	public float gravityValue = -12.0f;

	public UpgradeItemConfig kachingConfig;
	public UpgradeItemConfig empressConfig;
	public UpgradeItemConfig magnetConfig;
	public UpgradeItemConfig partyConfig;

	[HideInInspector]
	public PlayerData pd;

	public AreaConfig areaConfig;

	/// <summary>
	/// Score that unlocks the next area. Start parses it from that area's pointsToReach. It stays 0
	/// when Start sets no target.
	/// </summary>
	private int unlockScore;
	/// <summary>
	/// Name of the area to unlock. It is null when no arguments were given, and it is the sentinel
	/// "max" for the last area, which ChangeGameState(END) skips.
	/// </summary>
	private string unlockLevel;
	private string levelName;
	/// <summary>
	/// Held powerup counts, written only through UpdatePowerupCount together with their labels.
	/// </summary>
	private int kachingHeld = 0;
	private int empressHeld = 0;
	private int partyHeld = 0;
	private int magnetHeld = 0;

	public UILabel empressLabel;
	public UILabel magnetLabel;
	public UILabel partyLabel;
	public UILabel kachingLabel;

	public GameObject pauseButton;
	private bool isPaused = false;

	[HideInInspector]
	public float masterTimeDelta;

	public GameObject countdownGroup;
	public UILabel countdownLabel;

	/// <summary>
	/// Seconds of starting boost. When above 0, CountdownToStart calls ForceEmpress. It is loaded
	/// from the saved boostTime, set to 5 in the tutorial, to 1.5 on a gem continue and to 0 at the
	/// tutorial's last hot spot.
	/// </summary>
	private float currentBoost;
	private float scoreMult;

	public UILabel scoreMultLabel;

	public GameObject powerupPickupPrefab;

	/// <summary>
	/// Gems charged for the next continue. It doubles after each use, so successive continues cost
	/// 1, 2 and then 4.
	/// </summary>
	private int gemContinueCount = 1;

	public SectorSetup[] sectSetup;
	/// <summary>
	/// Sector prefabs allowed for the current area. It is built lazily from sectSetup and reused on
	/// later calls.
	/// </summary>
	private List<Sector> availableSectors;

	/// <summary>
	/// Weighted bag of 20 pickup types. NONE takes the slots of any powerup the player has not
	/// upgraded, so with all four owned a draw gives magnet 9/20, kaching 4/20, party 4/20 and
	/// empress 3/20.
	/// </summary>
	private List<PowerupPickup.PowerupType> availablePowerups;
	public Animator unlockAnimator;
	public UILabel unlockLabel;
	/// <summary>
	/// Once true, UpdateScore no longer plays the unlock banner. It starts true when the target
	/// area is already unlocked or when there is none.
	/// </summary>
	private bool hasShownUnlock = false;

	private bool initialBubblesDone = false;

	public GameObject loadingObject;

	/// <summary>
	/// Counts opener sectors taken from initSectorPrefabs. Regular sectors are used only once it
	/// reaches initSectorNumToDefault.
	/// </summary>
	private int initialSectorsCount = 0;
	public int initSectorNumToDefault = 3;
	private List<Sector> initSectorPrefabs;
	public ParticleSystem ps;
	/// <summary>
	/// Set by GetMysteryBox. It stops new boxes from spawning and sends the end of the round to the
	/// mystery box popup.
	/// </summary>
	private bool gotMysteryBox = false;
	public TransformerCode empressAnimator;
	public TimerIconManager tim;
	public BoosterItemConfig[] boosts;
	[HideInInspector]
	public TimerIcon.TimerIconType initBoostType;

	public BackgroundDespawner bgManager;
	public int[] promoScoreArray;
	/// <summary>
	/// Index into promoScoreArray for the next background promo threshold. bgScore counts points
	/// toward it and both restart at 0 after the last threshold.
	/// </summary>
	private int currBGScoreIdx;
	public int bgScore;
	[HideInInspector]
	public WindowAdapter window;
	private WindowListener wl;

	public Material[] ballMaterials;

	/// <summary>
	/// Marks that this round's one guaranteed early empress pickup has been placed.
	/// </summary>
	private bool initPowerupOverride;

	#region TUTORIAL
	/// <summary>
	/// Current position in allTutorialSteps. It advances on clicks or hot spot presses, and a value
	/// at or past the length ends the tutorial.
	/// </summary>
	private int currTutIdx;
	public TutorialStep[] allTutorialSteps;
	public TutorialPopup tutPopup;
	private bool isInTutorial = false;
	public GameObject hotSpot;
	public GameObject hotSpotStatic;
	public GameObject hotSpotMainMenu;
	private bool hasSpawnedTutorialSector = false;
	public bool forceTutorial = false;
	#endregion TUTORIAL

	#region SOUNDS
	[DarkTonic.MasterAudio.SoundGroup]
	public string empressSound;
	[DarkTonic.MasterAudio.SoundGroup]
	public string[] voPartyTime;
	[DarkTonic.MasterAudio.SoundGroup]
	public string[] voMagnet;
	[DarkTonic.MasterAudio.SoundGroup]
	public string[] voKaching;
	[DarkTonic.MasterAudio.SoundGroup]
	public string[] voEmpress;
	[DarkTonic.MasterAudio.SoundGroup]
	public string voNewHighScore;
	private bool hasNewHighScore;

	#endregion SOUNDS

	/// <summary>
	/// Unpaused seconds played this round, reported through the play time analytics in DoGameOver.
	/// </summary>
	private float ingameTime;

	public GameObject giantBallsBG;
	public GameObject magnetAura;
	public GameObject kachingAura;
	/// <summary>
	/// Delay in unpaused seconds between CallEmpressAnimation and ActualEmpress.
	/// </summary>
	private float timeToStartEmpress = 1.59f;

	public GameObject[] tutorialStops;

	#region INGAME CHRISTMAS ASSETS
	public Material ballSharedMaterial;
	public Material[] coinSharedMaterial;
	#endregion

	#region TUTORIAL

	/// <summary>
	/// Number of mystery-box endings after which the rate prompt is flagged, counted in the
	/// MYSTERYBOXCTR pref.
	/// </summary>
	public int mysteryBoxCtrLimit = 5;
	[HideInInspector]
	public InGameTutorialListener inGameTutorial;
	#endregion

	public Subscription.Tools.MysteryBoxAdapterBase mbab;

	public GameObject rays;
	#endregion VARIABLES
	[HideInInspector]
	public UIButton pauseButtonScr;
	[HideInInspector]
	public bool allowTutorialInput = false;

	public GameObject gameStatsGroup;

	public ParticlePlayground.PlaygroundParticlesC particle;

	/// <summary>
	/// Sets up the round in order: UI and tutorial flags, PlayerData, the area and its unlock
	/// target from MadLevel.arguments, upgrade durations and pickup weights, then the spawning
	/// coroutine. The pause button is disabled again at the end because ChangeGameState(START)
	/// below does nothing when the state is already START.
	/// </summary>
	void Start()
	{
		pauseButtonScr = pauseButton.GetComponent<UIButton>();
		inGameTutorial = FindObjectOfType<InGameTutorialListener>();
		MasterAudio.MutePlaylist("PlaylistController");
		PlaylistController.InstanceByName("Music", false).ChangePlaylist("Game");
		tutPopup.gameObject.SetActive(false);
		hotSpot.SetActive(false);
		hotSpotStatic.SetActive(false);
		hotSpotMainMenu.SetActive(false);
		// The tutorial check used throughout the class: the first-run key has never been written,
		// or forceTutorial is set.
		if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || forceTutorial) 
		{
			isInTutorial = true;
			foreach(GameObject obj in tutorialStops)
			{
				obj.SetActive(true);
			}
			pauseButton.GetComponent<UIButton>().isEnabled = false;
		} 
		else
		{
			foreach(GameObject obj in tutorialStops)
			{
				obj.SetActive(false);
			}
		}

		if (window != null)
		{
			window.lower.SetActive(false);
			window.upper.SetActive(false);
			window.gameObject.SetActive(false);
		}

		countdownGroup.transform.localPosition = new Vector3(0.0f, 0.0f ,0.0f);
		countdownGroup.SetActive(false);

		Debug.Log("1");
		// currentState already holds its default START, so this call returns at the same-state
		// check.
		ChangeGameState(GameState.START);

		baseCamPoint = cameraObj.transform.position.y;
		pd = new PlayerData();
		pd.ReadFromPrefs();
		currentBoost = pd.boostTime;
		scoreMult = pd.scoreMultiplier;
		scoreMultLabel.text = "x" + scoreMult;

		#region TUTORIAL BOOSTERS

		if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || forceTutorial) 
		{
			// The tutorial round always starts with a 5 second boost, whatever the saved boostTime
			// is.
			currentBoost = 5.0f;
		}
		#endregion TUTORIAL BOOSTERS

		// Without arguments, levelName is "Default" but the unlock block below is skipped, so
		// unlockLevel stays null and unlockScore stays 0.
		if (string.IsNullOrEmpty(MadLevelManager.MadLevel.arguments)) 
		{
			levelName = "Default";
		}

		string levelForAnalytics = string.Empty;
		if (!string.IsNullOrEmpty(MadLevelManager.MadLevel.arguments)) 
		{
			levelName = MadLevelManager.MadLevel.arguments;
			// "Default" is reported as Cityscape and targets the first configured area for
			// unlocking.
			if (levelName == "Default") 
			{
				levelForAnalytics = "Cityscape";
				if(AnalyticsClass.Instance != null)
				{
					AnalyticsClass.Instance.SendEvent("Game Statistics", "Area Used", "Cityscape", 1);
				}

				// pointsToReach carries thousands separators, so "25,000" becomes "25000" before
				// int.Parse.
				unlockScore = int.Parse(areaConfig.area[0].pointsToReach.Replace(",",string.Empty));
				unlockLevel = areaConfig.area[0].areaName;
				unlockLabel.text = "UNLOCKED " + unlockLevel.ToUpper();
				// If the target area is already unlocked, the banner is marked as shown so
				// UpdateScore never plays it.
				if (!MadLevelProfile.IsLocked(unlockLevel)) 
				{
					hasShownUnlock = true;
				}
				
			}
			else
			{
				levelForAnalytics = levelName;
				if(AnalyticsClass.Instance != null)
				{
					AnalyticsClass.Instance.SendEvent("Game Statistics", "Area Used", levelName, 1);
				}
				// Finds this area's index and targets the next area. The last area gets the
				// sentinel "max" and no banner.
				for(int i = 0; i < areaConfig.area.Length; i++)
				{
					if(levelName == areaConfig.area[i].areaName)
					{

						if(i + 1 < areaConfig.area.Length)
						{
							unlockScore = int.Parse(areaConfig.area[i+1].pointsToReach.Replace(",",string.Empty));
							unlockLevel = areaConfig.area[i+1].areaName;
							unlockLabel.text = "UNLOCKED " + areaConfig.area[i+1].areaName.ToUpper();
							if (!MadLevelProfile.IsLocked(unlockLevel)) 
							{
								hasShownUnlock = true;
							}
						}
						else
						{
							unlockLevel = "max";
							hasShownUnlock = true;
						}

						break;
					}
				}
			}
		}

		if(currentBoost > 0)
			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Power-up Use", "Boost " + currentBoost, 1);
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Power-up Use Frequency", levelForAnalytics, 1);
			}
		if(scoreMult > 1)
			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Power-up Use", "Multiplier x" + scoreMult, 1);
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Power-up Use Frequency", levelForAnalytics, 1);
			}

		// The index actually used is the raw upgrade level clamped into the array. Level 2 with a
		// 4-entry duration array reads duration[2], and level 9 reads duration[3].
		int kachingLevel = pd.kaChingLevel - 1;
		kachingLevel = Mathf.Clamp(pd.kaChingLevel, 0, kachingConfig.duration.Length - 1);
		kachingDuration = kachingConfig.duration[kachingLevel];

		int magnetLevel = pd.magneticBagLevel - 1;
		magnetLevel = Mathf.Clamp(pd.magneticBagLevel, 0, magnetConfig.duration.Length - 1);
		magnetDuration = magnetConfig.duration[magnetLevel];

		int partyTimeLevel = pd.partyTimeLevel - 1;
		partyTimeLevel = Mathf.Clamp(pd.partyTimeLevel, 0, partyConfig.duration.Length - 1);
		partyDuration = partyConfig.duration[partyTimeLevel];

		Debug.Log(pd.Export());

		availablePowerups = new List<PowerupPickup.PowerupType>();

		// Each upgraded powerup adds its weight in copies, and each non-upgraded one adds the same
		// number of NONE entries, so the bag always holds 20 entries.
		if (pd.kaChingLevel > 0) 
		{
			availablePowerups.Add (PowerupPickup.PowerupType.KACHING);
			availablePowerups.Add (PowerupPickup.PowerupType.KACHING);
			availablePowerups.Add (PowerupPickup.PowerupType.KACHING);
			availablePowerups.Add (PowerupPickup.PowerupType.KACHING);
		}
		else
		{
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
		}
		if (pd.magneticBagLevel > 0) 
		{
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
			availablePowerups.Add (PowerupPickup.PowerupType.MAGNET);
		}
		else
		{
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
		}
		if (pd.theEmpressLevel > 0) 
		{
			availablePowerups.Add (PowerupPickup.PowerupType.EMPRESS);
			availablePowerups.Add (PowerupPickup.PowerupType.EMPRESS);
			availablePowerups.Add (PowerupPickup.PowerupType.EMPRESS);
		}
		else
		{
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
		}
		if (pd.partyTimeLevel > 0) 
		{
			availablePowerups.Add (PowerupPickup.PowerupType.PARTY);
			availablePowerups.Add (PowerupPickup.PowerupType.PARTY);
			availablePowerups.Add (PowerupPickup.PowerupType.PARTY);
			availablePowerups.Add (PowerupPickup.PowerupType.PARTY);
		}
		else
		{
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
			availablePowerups.Add (PowerupPickup.PowerupType.NONE);
		}

		// Emptied here and refilled from sectorPrefabs on the first SetupInitialBubbles call.
		initSectorPrefabs = new List<Sector>();

		// Zero-value calls draw the initial labels. UpdateScore(0) also runs the promo and unlock
		// checks.
		AddCoin(0);
		UpdateScore(0);

		giantBallsBG.SetActive(false);
		magnetAura.SetActive(false);
		kachingAura.SetActive(false);		

		StartCoroutine(DoInitialBubbles());
		pauseButton.GetComponent<UIButton>().isEnabled = false;
	}

	/// <summary>
	/// SetupInitialBubbles finishes synchronously and sets initialBubblesDone, so the wait loop
	/// normally exits at once. After it the loading overlay is hidden and the countdown starts.
	/// </summary>
	IEnumerator DoInitialBubbles()
	{
		SetupInitialBubbles();

		while (!initialBubblesDone) 
		{
			yield return new WaitForEndOfFrame();
			if(initialBubblesDone)
				break;
		}
		
		loadingObject.SetActive(false);
		ManualStart();
	}

	public void ManualStart()
	{
		StartCoroutine(CountdownToStart());
	}

	/// <summary>
	/// Stores a held count for one powerup type and writes it to the matching label.
	/// </summary>
	public void UpdatePowerupCount(PowerupType type, int val)
	{
		switch(type)
		{
			case PowerupType.EMPRESS :
			{
				empressHeld = val;
				empressLabel.text = val + string.Empty;
				break;
			}
			case PowerupType.MAGNET :
			{
				magnetHeld = val;
				magnetLabel.text = val + string.Empty;
				break;
			}
			case PowerupType.PARTY :
			{
				partyHeld = val;
				partyLabel.text = val + string.Empty;
				break;
			}
			case PowerupType.KACHING :
			{
				kachingHeld = val;
				kachingLabel.text = val + string.Empty;
				break;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		#region TUTORIAL
		if (Input.GetKeyDown (KeyCode.Q)) 
		{
			currentBoost = 5.0f;
			ForceEmpress();
		}
		if (Input.GetKeyDown (KeyCode.R)) 
		{
			ActivateEmpress();
		}
		if (Input.GetKeyDown (KeyCode.T)) 
		{
			ActivateKaching();
		}
		if (Input.GetKeyDown (KeyCode.Y)) 
		{
			ActivateMagnet();
		}
		if (Input.GetKeyDown (KeyCode.U)) 
		{
			ActivatePartyTime();
		}
		if (Input.GetKeyDown (KeyCode.I)) 
		{
			ParticlePlayground.PlaygroundC.Emit(particle, true);
		}
		if (Input.GetKeyDown (KeyCode.O)) 
		{
			ParticlePlayground.PlaygroundC.Emit(particle,false);
		}

			#endregion TUTORIAL
		
		// ingameTime counts only unpaused frames. masterTimeDelta drops to 0 during pauses and
		// countdowns.
		if (!isPaused) 
		{
			masterTimeDelta = Time.deltaTime;

			ingameTime += Time.deltaTime;

		} else 
		{
			masterTimeDelta = 0.0f;
		}

		// Escape only pauses and never resumes. It is ignored during the tutorial, after END, and
		// while the pause button is disabled.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			if(!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || currentState == GameState.END || !pauseButtonScr.isEnabled)
			{
				return;
			}

			if(!isPaused)
			{
				DoPause();
			}
		}

		// Keeps stacking sectors whenever the player comes within distToCreateBubble of the top.
		// It also re-seeds from y 0 if farthestBubble has become null.
		if (initialBubblesDone) 
		{
			if (farthestBubble == null || Vector3.Distance (farthestBubble.transform.position, player.transform.position) < distToCreateBubble) 
			{
				SetupInitialBubbles ();
			}
		}

		// Each timer passes its fraction of the duration to the icon. With a 5 s magnet it sends
		// 0.5 at 2.5 s, and it sends 2.0 when the effect expires.
		if (isMagnetActive) 
		{
			magnetTimer += masterTimeDelta;
			tim.UpdateTimer (TimerIcon.TimerIconType.MAGNET, magnetTimer / magnetDuration);
			if (magnetTimer > magnetDuration) 
			{
				magnetTimer = 0.0f;
				isMagnetActive = false;
				tim.UpdateTimer (TimerIcon.TimerIconType.MAGNET, 2.0f);
				FXController.Instance.DespawnAura();
				magnetAura.SetActive(false);
			}
		}
			
		// ReadjustPartyBubbles runs after isPartying is cleared, so every active bubble is told to
		// leave party mode.
		if (isPartying) 
		{
			partyTimer += masterTimeDelta;
			tim.UpdateTimer (TimerIcon.TimerIconType.PARTY, partyTimer / partyDuration);
			if (partyTimer > partyDuration) 
			{
				partyTimer = 0.0f;
				isPartying = false;
				ReadjustPartyBubbles ();
				giantBallsBG.SetActive(false);
				tim.UpdateTimer (TimerIcon.TimerIconType.PARTY, 2.0f);
			}
		}

		// Clearing isKachinging before ReadjustCoins makes it call UpgradeCoin(-1) on every active
		// coin.
		if (isKachinging) 
		{
			kachingTimer += masterTimeDelta;
			tim.UpdateTimer (TimerIcon.TimerIconType.KACHING, kachingTimer / kachingDuration);
			if (kachingTimer > kachingDuration) 
			{
				kachingTimer = 0.0f;
				isKachinging = false;
				ReadjustCoins ();
				kachingAura.SetActive(false);
				tim.UpdateTimer (TimerIcon.TimerIconType.KACHING, 2.0f);
			}
		}

		// Started by CallEmpressAnimation. After timeToStartEmpress of unpaused time,
		// ActualEmpress releases the player into the empress move.
		if (startEmpressCountdown) 
		{
			startEmpressTimer += masterTimeDelta;

			if(startEmpressTimer >= timeToStartEmpress)
			{
				startEmpressCountdown = false;
				startEmpressTimer = 0.0f;
				ActualEmpress();
			}
		}

		#region TUTORIAL
	
		// In the tutorial, a click advances the current step only if that step is marked
		// directMoveToNextStep and input is allowed.
		if (!PlayerPrefs.HasKey (PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || forceTutorial) 
		{
			if (currTutIdx < allTutorialSteps.Length) 
			{
				if (allTutorialSteps [currTutIdx].directMoveToNextStep && Input.GetMouseButtonDown (0) && allowTutorialInput) 
				{
					currTutIdx++;
					hotSpotStatic.SetActive(false);
					ShowNextTutorial ();
				}
			}
		}
		#endregion TUTORIAL
	}

	/// <summary>
	/// Runs after Update, so it reads the player's position for this frame. The target keeps x at 0
	/// and z at -10.
	/// </summary>
	void LateUpdate()
	{
		if (finalStopCam)
			return;

		if (shouldMoveCam) 
		{
			Vector3 targetPos = new Vector3 (0.0f, player.transform.position.y + positionDiff.y, -10.0f);
			// When the target is below the camera, camFallTimer counts time spent following
			// downward and resets to 0 each time it passes camTimeToFollowFall. The camera has
			// already moved on that frame.
			if (targetPos.y < cameraObj.transform.position.y) 
			{
				camFallTimer += masterTimeDelta;
				cameraObj.transform.position = Vector3.Lerp (cameraObj.transform.position, targetPos, lerpValue * masterTimeDelta);
				// If the camera is below its starting height, a second lerp toward baseCamPoint in
				// the same frame pulls it back up.
				if (cameraObj.transform.position.y < baseCamPoint) 
				{
					cameraObj.transform.position = Vector3.Lerp (cameraObj.transform.position, new Vector3 (0.0f, baseCamPoint, -10.0f), lerpValue * masterTimeDelta);
				}
				if (camFallTimer > camTimeToFollowFall)
				{
					camFallTimer = 0.0f;
					return;
				}
			}
			else 
			{
				cameraObj.transform.position = Vector3.Lerp (cameraObj.transform.position, targetPos, lerpValue * masterTimeDelta);
				if (cameraObj.transform.position.y < baseCamPoint) 
				{
					cameraObj.transform.position = Vector3.Lerp (cameraObj.transform.position, new Vector3 (0.0f, baseCamPoint, -10.0f), lerpValue * masterTimeDelta);
				}
			}
		}
	}

	/// <summary>
	/// Serves both the first fill and the ongoing spawning. Each loop pass places one whole sector
	/// above farthestBubble until the top is at least distToCreateBubble from the player. Each
	/// element keeps its prefab x and z, and its y is farthestY + sectorGapValue + its height above
	/// the sector's lowestElement.
	/// </summary>
	private void SetupInitialBubbles()
	{
		if (!shouldGenerateBubbles) 
		{
			initialBubblesDone = true;
			return;
		}
			
		Sector s = null;
		if (availableSectors == null || availableSectors.Count == 0) 
		{
			availableSectors = new List<Sector>();

			// Builds keys of the form "tier_index|". One tier with startIdx 2 and endIdx 3 yields
			// "|1_2|1_3|". A prefab is accepted when its lowercased name, with "scene" and
			// "_default" removed, appears in this string between two bars.
			string sectorNames = "|";
			foreach (SectorSetup sectorS in sectSetup) 
			{
				if (sectorS.name == levelName) 
				{
					for (int i = 0; i < sectorS.tiers.Length; i++) 
					{
						for (int j = sectorS.tiers [i].startIdx; j < sectorS.tiers [i].endIdx + 1; j++) 
						{
							sectorNames += (i + 1).ToString () + "_" + j + '|';
						}
					}
				}
			}

			foreach (Sector sa in sectorPrefabs) 
			{
				// For example, a prefab named "Scene1_2_Default" is reduced to "1_2" and matches
				// when "|1_2|" is in the key string.
				if (sectorNames.Contains('|' + sa.name.ToLower().Replace("scene", string.Empty).Replace("_default", string.Empty) + '|')) 
				{
					availableSectors.Add (sa);
				}
			}
		}

		if (initSectorPrefabs == null || initSectorPrefabs.Count == 0) 
		{
			initSectorPrefabs = new List<Sector>();

			foreach (Sector sa in sectorPrefabs) 
			{
				// Any prefab whose name contains "default" counts as an opener sector.
				if (sa.name.ToLower ().Contains ("default")) 
				{
					initSectorPrefabs.Add (sa);
				}
			}
		}

		// The loop condition is checked again after each sector, so one call can place several
		// sectors.
		while (farthestBubble == null || Vector3.Distance (farthestBubble.transform.position, player.transform.position) < distToCreateBubble) 
		{
			int idx = UnityEngine.Random.Range(0, availableSectors.Count);
			s = availableSectors[idx];

			float farthestY = 0.0f;
			if (farthestBubble != null) 
			{
				farthestY = farthestBubble.transform.position.y;
			} 
			else 
			{
				// Trace with initSectorNumToDefault 3: the first pass takes an opener here (count
				// 1), and the check below takes another (count 2). The second pass takes one more
				// (count 3), and regular sectors start on the third pass.
				idx = UnityEngine.Random.Range(0, initSectorPrefabs.Count);
				s = initSectorPrefabs [idx];
				initialSectorsCount++;
			}

			if (initialSectorsCount < initSectorNumToDefault) 
			{
				idx = UnityEngine.Random.Range(0, initSectorPrefabs.Count);
				s = initSectorPrefabs [idx];
				initialSectorsCount++;
			}

			// In the tutorial, the very first pass uses the tutorial sector instead of whatever
			// was picked.
			if (isInTutorial && !hasSpawnedTutorialSector) 
			{
				s = tutorialSector;
				hasSpawnedTutorialSector = true;
			}

			// Each template bubble is spawned from the pool by prefab name, and its movement and
			// phasing settings are copied onto the instance. Mesh and sparkles are forced on
			// because the tutorial branch below can turn them off.
			for (int i = 0; i < s.sectorBubbles.Count; i++) 
			{
				Bubble bb = s.sectorBubbles [i];
				GameObject newObj = bubblePool.Spawn (bb.name).gameObject;

				Bubble newBubble = newObj.GetComponent<Bubble> ();
				newBubble.gameController = this;
				if (!newBubble.meshObject.activeSelf) 
				{
					newBubble.meshObject.SetActive (true);
				}
				if (!newBubble.sparkles.activeSelf) 
				{
					newBubble.sparkles.SetActive (true);
				}
				newBubble.tag = "Bubble";

				#region INGAME CHRISTMAS ASSETS
				newBubble.meshRender.sharedMaterial = ballSharedMaterial;
				#endregion INGAME CHRISTMAS ASSETS

				newBubble.isMovingType = bb.isMovingType;
				newBubble.moveDirection = bb.moveDirection;
				newBubble.isHorizontal = bb.isHorizontal;

				// farthestY was captured before this sector's bubbles were placed, so every
				// element of the sector shares the same base.
				if(farthestBubble != null)
				{
					newObj.transform.position = new Vector3(bb.transform.position.x, farthestY + sectorGapValue + System.Math.Abs(bb.transform.position.y - s.lowestElement.transform.position.y), bb.transform.position.z);
				}
				else
				{
					newObj.transform.position = new Vector3 (bb.transform.position.x, 0.0f + sectorGapValue + System.Math.Abs(bb.transform.position.y - s.lowestElement.transform.position.y), bb.transform.position.z);
					farthestBubble = newObj;
				}

				// Tracks the highest placed bubble, which becomes the base for the next sector.
				if(farthestBubble.transform.position.y < newObj.transform.position.y)
				{
					farthestBubble = newObj;
				}

				newBubble.isPhasing = bb.isPhasing;
				newBubble.maxRangeForMovement = bb.maxRangeForMovement;
				newBubble.moveSpeed = bb.moveSpeed;
				newBubble.startInviOffset = bb.startInviOffset;
				newBubble.invisibleTime = bb.invisibleTime;
				newBubble.solidTime = bb.solidTime;
				newBubble.fadeTime = bb.fadeTime;
				newBubble.ManualStartPhasing ();
				// New bubbles take on the current party state, because ReadjustPartyBubbles only
				// reaches bubbles that are already active.
				newBubble.IsPartying (isPartying);

				if (bb.isTutorialBubble) 
				{

					// Links the step to this instance so ShowNextTutorial can place the hot spot
					// on it. Hidden tutorial bubbles are also untagged from "Bubble".
					allTutorialSteps[bb.tutorialIndex].pairedBall = newBubble.gameObject;

					if(bb.shouldDisableMesh)
					{
						newBubble.meshObject.SetActive (false);
						newBubble.sparkles.SetActive (false);
						newBubble.tag = "Untagged";
					}
				}
			}

			for (int i = 0; i < s.sectorCoins.Count; i++) 
			{
				Coin co = s.sectorCoins [i];
				GameObject newObj = bubblePool.Spawn (co.name).gameObject;

				Coin newCoin = newObj.GetComponent<Coin> ();
				newCoin.gameController = this;
				newCoin.SetOriginalCoinType(co.originalCoinType);
				// Coins use the same y formula. Their rotation is reset because pooled instances
				// are reused.
				newObj.transform.position = new Vector3(co.transform.position.x, farthestY + sectorGapValue + System.Math.Abs(co.transform.position.y - s.lowestElement.transform.position.y), co.transform.position.z);
				
				newObj.transform.localEulerAngles = new Vector3 ();

				// Coins spawned during kaching are upgraded at once to match the coins
				// ReadjustCoins already upgraded.
				if (isKachinging) 
				{
					newCoin.UpgradeCoin(1);
				}
			}
			{

				bool shouldSpawnPowerup = false;

				#region INGAME CHRISTMAS ASSETS
				// Sectors without powerupLocations get neither a mystery box nor a pickup.
				if (s.powerupLocations.Count > 0) 
				{
					if (!gotMysteryBox)
					{
						// Until a box is collected, a roll of 80 to 99 (20%) places a mystery box
						// and any lower roll places a pickup. Sector names containing "tutorial"
						// force the roll to 100, so they always get a box.
						int randVal = UnityEngine.Random.Range(0, 100);

						if(s.name.Contains("tutorial"))
						{
							randVal = 100;
						}

						if (randVal > 79)
						{
							int idx1 = UnityEngine.Random.Range(0, s.powerupLocations.Count);
					
							GameObject newObj = bubblePool.Spawn ("MysteryBox").gameObject;
							GameObject powerupLoc = s.powerupLocations [idx1];
							newObj.transform.position = new Vector3 (powerupLoc.transform.position.x, farthestY + sectorGapValue + System.Math.Abs(powerupLoc.transform.position.y - s.lowestElement.transform.position.y), powerupLoc.transform.position.z);
						}
						else
						{
							shouldSpawnPowerup = true;
						}
					}
					else
					{
						shouldSpawnPowerup = true;
					}

					if(shouldSpawnPowerup)
					{
						PowerupPickup.PowerupType powType = PowerupPickup.PowerupType.NONE;
						// Below 10000 points, the first pickup is an empress if the player owns
						// it. This happens once per round.
						if (playerScore < 10000 && availablePowerups.Contains (PowerupPickup.PowerupType.EMPRESS) && !initPowerupOverride) 
						{
							powType = PowerupPickup.PowerupType.EMPRESS;
							initPowerupOverride = true;
						} 
						else
						{
							int randVal = UnityEngine.Random.Range(0, 100);
							if (randVal > -1 && availablePowerups.Count > 0) 
							{
								int idxAvail = UnityEngine.Random.Range (0, availablePowerups.Count);
								powType = availablePowerups [idxAvail];
							} 
							else 
							{
								// A continue here jumps to the next pass of the sector loop, so
								// this sector gets no pickup.
								continue;
							}
						}
						// && binds tighter than ||, so this skips an empress pickup while the
						// player is already in EMPRESS, or any NONE draw. A player who owns only
						// magnet draws NONE in 11 of 20 cases.
						if (player.charState == CharacterBehavior.CharacterState.EMPRESS && powType == PowerupPickup.PowerupType.EMPRESS || powType == PowerupPickup.PowerupType.NONE) 
						{
							continue;
						}

						int idx1 = UnityEngine.Random.Range (0, s.powerupLocations.Count);
						GameObject newObj = bubblePool.Spawn ("PowerupPickup").gameObject;
						PowerupPickup powerUp = newObj.GetComponent<PowerupPickup> ();
						powerUp.SetType (powType);

						// An empress pickup placed before the round starts is rerolled when a
						// starting boost is pending.
						if (powerUp.myType == PowerupPickup.PowerupType.EMPRESS && currentState == GameState.START && currentBoost > 0) 
						{
							powerUp.RerollItem ();
						}

						GameObject powerupLoc = s.powerupLocations [idx1];

						newObj.transform.position = new Vector3 (powerupLoc.transform.position.x, farthestY + sectorGapValue + System.Math.Abs(powerupLoc.transform.position.y - s.lowestElement.transform.position.y), powerupLoc.transform.position.z);
					}
				}
				#endregion INGAME CHRISTMAS ASSETS
			}
		}
		// Set on every path, which is what lets DoInitialBubbles and Update proceed.
		initialBubblesDone = true;
	}

	/// <summary>
	/// With recalcDiff, enabling follow captures the current player-to-camera offset, so the camera
	/// keeps that spacing instead of jumping to the player.
	/// </summary>
	public void ShouldMoveCam(bool yes, bool recalcDiff)
	{
		if (yes && recalcDiff) 
		{
			positionDiff = player.transform.position - cameraObj.transform.position;
		}
		
		shouldMoveCam = yes;
		camFallTimer = 0.0f;
	}

	public void SpawnMovingBall()
	{
		shouldSpawnMoving = true;
	}

	/// <summary>
	/// Each call grows both spacings and clamps them. With the default values distBetweenBubbles
	/// already sits at its 2.0 cap, and xDistBetweenBubbles goes from 1.0 to its 3.26 cap after 113
	/// calls.
	/// </summary>
	public void ChangeDist()
	{
		distBetweenBubbles += deltaDist;
		if(distBetweenBubbles > maxDistBetweenBubbles)
		{
			distBetweenBubbles = maxDistBetweenBubbles;
		}

		xDistBetweenBubbles += deltaXDist;
		if(xDistBetweenBubbles > maxXDistVariation)
		{
			xDistBetweenBubbles = maxXDistVariation;
		}
	}

	/// <summary>
	/// Same-state calls are ignored, so END's saving and its delayed CheckContinue run once per
	/// transition. The new state is stored only after its branch has run.
	/// </summary>
	public void ChangeGameState(GameState newState)
	{
		if(currentState == newState)
			return;
		
		switch (newState) 
		{
			case GameState.START :
			{
				pauseButton.GetComponent<UIButton>().isEnabled = false;
				break;
			}
			case GameState.GAME :
			{
				// During the tutorial the pause button stays disabled even in GAME.
				if(!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || forceTutorial)
				{
					pauseButton.GetComponent<UIButton>().isEnabled = false;
				} 
				else
				{
					pauseButton.GetComponent<UIButton>().isEnabled = true;
				}
				break;
			}
			case GameState.END :
			{
				// The boost and the multiplier last one round, so they are cleared and saved as
				// soon as the round ends.
				pd.boostTime = 0.0f;
				pd.scoreMultiplier = 1.0f;
				pd.Save();

				// The stored score is replaced when this score ties or beats it and the stored
				// value is not negative. The new-high-score voice line is flagged only when the
				// score is above 0.
				if (pd.GetHighScore (levelName) >= 0 && playerScore >= pd.GetHighScore (levelName)) 
				{
					pd.SetHighScore (levelName, playerScore);
					Debug.Log("High score : " + playerScore);
					pd.Save ();
					if(playerScore > 0)
					{
						hasNewHighScore = true;
					}
				}

				// Unlocks the next area at round end if the score reached the target, and stores
				// "0" as its highscore-value.
				if (!string.IsNullOrEmpty (unlockLevel) && unlockLevel != "max") 
				{
					if (playerScore >= unlockScore) 
					{
						MadLevelProfile.SetLocked (unlockLevel, false);
						MadLevelProfile.SetLevelString(unlockLevel, "highscore-value", "0");
					}
				}

				MasterAudio.PlaySound("gameover_sfx");
				// Delays the continue and game-over flow by 1.37 s so the game-over sound plays
				// first.
				Invoke("CheckContinue", 1.37f);
				break;
			}
		}
			
		currentState = newState;
	}
		
	/// <summary>
	/// Three outcomes in priority order: enough gems shows the continue popup, otherwise a
	/// collected mystery box shows its popup after 0.4 s, otherwise the game-over screen.
	/// </summary>
	public void CheckContinue()
	{
		if (pd.gems >= gemContinueCount) 
		{
			if (window != null) 
			{
				window.gameObject.SetActive(true);
				window.upper.SetActive(true);

				if(wl == null)
				{
					wl = FindObjectOfType<WindowListener>();
				}
				if(wl != null)
				{
					Debug.Log("found window listener");
					wl.UpdateWindow();
				}
			}

			ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("Continue-Popup", "CONTINUE?", "USE "+ gemContinueCount +" TO KEEP PLAYING?", "QUIT", gemContinueCount + string.Empty, ContinueCallback);
		}
		else if (gotMysteryBox) 
		{
			// The rate prompt is skipped if the player has already rated or is in the tutorial.
			// Without FIRST_RATE it is flagged at once. Otherwise each mystery-box ending
			// increments MYSTERYBOXCTR, and the prompt is flagged from the count reaching
			// mysteryBoxCtrLimit onward, at the 5th ending with the default limit.
			if(!PlayerPrefs.HasKey(PrefsKeyNames.DID_RATE) && PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
			{
				if(!PlayerPrefs.HasKey(PrefsKeyNames.FIRST_RATE))
				{
					SubscriptionAccount.IsShowRateUs = true;
				}
				else
				{
					int mysteryCtr = PlayerPrefs.GetInt(PrefsKeyNames.MYSTERYBOXCTR);
					PlayerPrefs.SetInt(PrefsKeyNames.MYSTERYBOXCTR, mysteryCtr + 1);
					if(PlayerPrefs.GetInt(PrefsKeyNames.MYSTERYBOXCTR) >= mysteryBoxCtrLimit)
					{
						SubscriptionAccount.IsShowRateUs = true;
					}
					print(PlayerPrefs.GetInt(PrefsKeyNames.MYSTERYBOXCTR));
				}
			}

			Invoke("ShowMysteryBox", 0.4f);
		}
		else 
		{

			DoGameOver();
		}

	}

	/// <summary>
	/// Ends the round for good. pd.Reset runs before the round's coins are credited, so the credit
	/// is applied to the reset data and then saved.
	/// </summary>
	public void DoGameOver()
	{
		PlaylistController.InstanceByName("Music", true).PlayNextSong();
		pd.Reset ();
		pd.coins += totalCoins;
		pd.Save ();

		#region ANALYTICS
		#region LONGEST PLAY TIME
		// Records and reports a new longest run, also on the first game when no value is stored
		// yet. The shortest-run block below mirrors this.
		if(PlayerPrefs.HasKey(PrefsKeyNames.LONGEST_PLAY_TIME))
		{
			float longestTime = PlayerPrefs.GetFloat(PrefsKeyNames.LONGEST_PLAY_TIME);
			if(ingameTime >= longestTime)
			{
				if(AnalyticsClass.Instance != null)
				{
					AnalyticsClass.Instance.SendEvent("Game Statistics", "Play Time", "Longest Play Time", Mathf.RoundToInt(ingameTime));
				}
				PlayerPrefs.SetFloat(PrefsKeyNames.LONGEST_PLAY_TIME, ingameTime);
			}
		}
		else
		{
			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Play Time", "Longest Play Time", Mathf.RoundToInt(ingameTime));
			}
			PlayerPrefs.SetFloat(PrefsKeyNames.LONGEST_PLAY_TIME, ingameTime);
		}
		#endregion LONGEST PLAY TIME

		#region SHORTEST PLAY TIME
		if(PlayerPrefs.HasKey(PrefsKeyNames.SHORTEST_PLAY_TIME))
		{
			float shortestTime = PlayerPrefs.GetFloat(PrefsKeyNames.SHORTEST_PLAY_TIME);
			if(ingameTime <= shortestTime)
			{
				if(AnalyticsClass.Instance != null)
				{
					AnalyticsClass.Instance.SendEvent("Game Statistics", "Play Time", "Shortest Play Time", Mathf.RoundToInt(ingameTime));
				}
				PlayerPrefs.SetFloat(PrefsKeyNames.SHORTEST_PLAY_TIME, ingameTime);
			}
		}
		else
		{
			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Play Time", "Shortest Play Time", Mathf.RoundToInt(ingameTime));
			}
			PlayerPrefs.SetFloat(PrefsKeyNames.SHORTEST_PLAY_TIME, ingameTime);
		}

		if(ingameTime < 120.0f)
		{
			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Play Time", "Play Time < 2 mins", Mathf.RoundToInt(ingameTime));
			}
		}
		#endregion SHORTEST PLAY TIME
		#endregion ANALYTICS

		#region FBSHARE
		if (Facebook.Unity.FB.IsLoggedIn) 
		{
			FBHolder.Instance.PostScore(pd.HighScore());
		}
		#endregion FBSHARE
		
		ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("GameOver-Popup", "GAME OVER", "GAME OVER", "PLAY AGAIN", "MAIN MENU", GameOverCallback);

		Debug.Log (levelName + " high score: " + pd.GetHighScore (levelName));
		// currentPopup is read right after ShowGenericPopup and cast with as, which gives null if
		// the popup showing is not GoodPopupResults.
		GoodPopupResults popup = ElnovexSingleton<GoodPopupManager>.instance.currentPopup as GoodPopupResults;
		popup.newHighScore.text = string.Empty + pd.GetHighScore (levelName);
		popup.score.text = string.Empty + playerScore;
		#region TUTORIAL
		// During the tutorial the first button's collider is disabled, and after 0.5 s a hot spot
		// points at the second button.
		if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || forceTutorial) 
		{
			popup.Buttons[0].GetComponent<Collider>().enabled = false;
			Invoke ("ShowMenuHotspot", 0.5f);
		}
		#endregion TUTORIAL
		if (hasNewHighScore)
		{
			MasterAudio.PlaySound(voNewHighScore);
		}
	}

	public void ShowMenuHotspot()
	{
		GoodPopupResults popup = ElnovexSingleton<GoodPopupManager>.instance.currentPopup as GoodPopupResults;
		hotSpotMainMenu.SetActive(true);
		// Parents the hot spot to the popup and scales it by 100 to match the popup's hierarchy,
		// then places it over the second button.
		hotSpotMainMenu.transform.parent = popup.gameObject.transform;
		hotSpotMainMenu.transform.localScale = new Vector3 (100.0f, 100.0f, 100.0f);

		hotSpotMainMenu.transform.position = new Vector3(popup.Buttons[1].transform.position.x, popup.Buttons[1].transform.position.y, popup.Buttons[1].transform.position.z);
	}

	public void RestartGame()
	{
		SceneManager.LoadScene ("Game");
	}

	/// <summary>
	/// idx 0 declines the continue and goes on to the mystery box or game over. Any other index
	/// spends gems, doubles the next cost, puts the player 7.6 units below the camera centre,
	/// paused, and restarts the countdown with a 1.5 s boost.
	/// </summary>
	public void ContinueCallback(int idx)
	{
		if(idx == 0)
		{
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
			if (gotMysteryBox) 
			{
				if(!PlayerPrefs.HasKey(PrefsKeyNames.DID_RATE) && PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
				{
					if(!PlayerPrefs.HasKey(PrefsKeyNames.FIRST_RATE))
					{
						SubscriptionAccount.IsShowRateUs = true;
					}
					else
					{
						int mysteryCtr = PlayerPrefs.GetInt(PrefsKeyNames.MYSTERYBOXCTR);
						PlayerPrefs.SetInt(PrefsKeyNames.MYSTERYBOXCTR, mysteryCtr + 1);
						if(PlayerPrefs.GetInt(PrefsKeyNames.MYSTERYBOXCTR) >= mysteryBoxCtrLimit)
						{
							SubscriptionAccount.IsShowRateUs = true;
						}
						print(PlayerPrefs.GetInt(PrefsKeyNames.MYSTERYBOXCTR));
					}
				}

				Invoke("ShowMysteryBox", 0.4f);
			}
			else
			{
				Invoke("DoGameOver", 0.1f);
			}
		}
		else
		{
			pd.gems -= gemContinueCount;
			pd.Save();
			gemContinueCount *= 2;
			Vector3 centerPos = cameraObj.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10.0f));
			player.transform.position = centerPos;
			player.transform.position = new Vector3(centerPos.x, cameraObj.transform.position.y - 7.6f, centerPos.z);
			player.PausePlayer(true, true); 
			player.charAnim.PlayAnticipation(CharacterBehavior.RiseAnimationType.REACH);
			currentBoost = 1.5f;
			// Going from END through START means the countdown's later switch to GAME is a real
			// state change and re-enables pausing.
			ChangeGameState (GameState.START);
			StartCoroutine (CountdownToStart ());

			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Continue Used", "Continue Used", 1);
			}
		}

		if (window != null) 
		{
			if(wl == null)
			{
				wl = FindObjectOfType<WindowListener>();
			}
			if(wl != null)
			{
				Debug.Log("found window listener");
				wl.UpdateWindow();
			}

			window.upper.SetActive(false);
			window.gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// idx 0 reloads through Loader(PowerUp), but only after the tutorial is done. Every other case
	/// goes to area select. Because LoadScene finishes on a later frame, AfterGamePlay still runs
	/// in this scene, and only on the tutorial path.
	/// </summary>
	public void GameOverCallback(int idx)
	{
		if(idx == 0 && PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
		{
			if (window != null) 
			{
				window.gameObject.SetActive(true);
				if(wl == null)
				{
					wl = FindObjectOfType<WindowListener>();
				}
				if(wl != null)
				{
					Debug.Log("found window listener");
					wl.UpdateWindow();
				}
				if(inGameTutorial != null)
				{
					inGameTutorial.gameObject.SetActive(true);
				}
			}
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene ("Loader(PowerUp)");
		}
		else
		{
			if (window != null) 
			{
				window.gameObject.SetActive(true);
				if(wl == null)
				{
					wl = FindObjectOfType<WindowListener>();
				}
				if(wl != null)
				{
					Debug.Log("found window listener");
					wl.UpdateWindow();
				}
				if(inGameTutorial != null)
				{
					inGameTutorial.gameObject.SetActive(true);
				}
			}
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene ("Loader(AreaSelect)");
			if (AfterGamePlay != null && !PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN)) 
			{
				AfterGamePlay ();
			}
		}
	}



	#region ADS_MANAGEMENT
	public void MysteryBoxCallback(int idx)
	{
	}
	
    /// <summary>
    /// Chooses the body text row by APK type. The popup's Container/Shine child is stored in rays
    /// and hidden until ShowRays turns it on.
    /// </summary>
    void ShowMysteryBox()
    {
		string bodyText = SubscriptionSettings.Instance.APK == SubscriptionAPKType.ZALVAREX ? SubSTR.Instance.GetRow(SubSTR.rowIds.MYSTERYBOX_BODY_ZALVAREX)._EN : SubSTR.Instance.GetRow(SubSTR.rowIds.MYSTERYBOX_BODY_GOOGLE)._EN;
		Singleton<ShockNotificationManager>.Instance.ShowPopup ("MysteryBox", bodyText, OnMysteryBoxButtonCallback);
		Transform shine = Singleton<ShockNotificationManager>.Instance.popup.gameObject.transform.Find("Container/Shine");
		rays = shine.gameObject;
		if(rays != null)
			rays.SetActive(false);
		if(inGameTutorial != null)
		{
			inGameTutorial.gameObject.SetActive(false);
		}
    }
	
    /// <summary>
    /// pauseOverride is set only when the player quit from the pause menu while holding a box. That
    /// case goes straight to area select, and a box collected at the end of a round goes through
    /// DoGameOver.
    /// </summary>
    public void OnMysteryBoxButtonCallback(string buttonName)
    {
		Singleton<ShockNotificationManager>.Instance.HidePopup();

		if (pauseOverride) 
		{
			if (window != null) 
			{
				window.gameObject.SetActive(true);
				if(wl == null)
				{
					wl = FindObjectOfType<WindowListener>();
				}
				if(wl != null)
				{
					Debug.Log("found window listener");
					wl.UpdateWindow();
				}
			}

			SceneManager.LoadScene ("Loader(AreaSelect)");
		}
		else
		{
			DoGameOver();
		}
    }
	#endregion ADS



	/// <summary>
	/// Holds isPaused while the label counts 3, 2, 1 on Time.deltaTime, because masterTimeDelta is
	/// 0 while paused. At 1.4 s the label shows 3 - 1 = 2, and the loop ends once the floor reaches
	/// 3. The state must be GAME before ForceEmpress, which returns in any other state.
	/// </summary>
	IEnumerator CountdownToStart()
	{
		ElnovexSingleton<GoodPopupManager>.instance.HidePopup(); 
		isPaused = true;
		countdownGroup.SetActive(true);
		Debug.Log("2");
		yield return new WaitForEndOfFrame();
		float timer = 0.0f;
		while (timer < 3.0f) 
		{
			timer += Time.deltaTime;
			int val = Mathf.FloorToInt(timer);
			val = 3 - val;
			countdownLabel.text = val + string.Empty;
			if(val == 0)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		isPaused = false;
		countdownGroup.SetActive(false);

		player.PausePlayer(false);

		ChangeGameState(GameState.GAME);

		if(currentBoost > 0)
		{
			ForceEmpress();
		}
		else
		{
			player.ForceJump(1.5f);

		}
		pauseButtonScr.isEnabled = true;
	}

	/// <summary>
	/// Tutorial variant of the countdown. It restores the character animator speed that
	/// HotSpotPressed set to 0, and it never boosts or launches the player.
	/// </summary>
	IEnumerator CountdownToStartTutorial()
	{
		ElnovexSingleton<GoodPopupManager>.instance.HidePopup(); 
		isPaused = true;
		countdownGroup.SetActive(true);
		yield return new WaitForEndOfFrame();
		float timer = 0.0f;
		while (timer < 3.0f) 
		{
			timer += Time.deltaTime;
			int val = Mathf.FloorToInt(timer);
			val = 3 - val;
			countdownLabel.text = val + string.Empty;
			if(val == 0)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		isPaused = false;
		countdownGroup.SetActive(false);
		#region TUTORIAL
		player.charAnim.anneAnimator.speed = 1.0f;
		player.PausePlayer(false);
		#endregion TUTORIAL
		ChangeGameState(GameState.GAME);
		pauseButtonScr.isEnabled = true;
	}

	/// <summary>
	/// Effects come from the same pool as bubbles. DestroyFX gets a reference back to this
	/// controller before it starts.
	/// </summary>
	public void CreateFX(string fxName, GameObject baseObj)
	{
		Transform fxTransform = bubblePool.Spawn (fxName);
		DestroyFX destroyFX = fxTransform.gameObject.GetComponent<DestroyFX>();
		destroyFX.gameController = this;
		destroyFX.ManualStart();
		fxTransform.position = new Vector3(baseObj.transform.position.x, baseObj.transform.position.y, baseObj.transform.position.z);
	}

	/// <summary>
	/// Each DespawnFX overload checks IsSpawned, so a repeated despawn does nothing. Scale is reset
	/// so the next spawn starts at normal size.
	/// </summary>
	public void DespawnFX(GameObject go)
	{
		if (bubblePool.IsSpawned (go.transform)) 
		{
			go.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			bubblePool.Despawn (go.transform);
		}
	}

	public void DespawnFX(Coin c)
	{
		if (bubblePool.IsSpawned (c.transform)) 
		{
			c.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			// Resets the coin's upgrade level to 0 before it goes back to the pool.
			c.UpgradeCoin(0);
			bubblePool.Despawn (c.transform);
		}
	}

    public void DespawnFX(Bubble b)
    {
        if (bubblePool.IsSpawned(b.transform))
        {
			b.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Restores maxScale and re-enables mesh and sparkles, which party mode or the tutorial
			// may have changed.
			b.maxScale = 1.0f;
            if (!b.meshObject.activeSelf)
            {
                b.meshObject.SetActive(true);
            }
            if (!b.sparkles.activeSelf)
            {
                b.sparkles.SetActive(true);
            }
            bubblePool.Despawn(b.transform);
        }
    }

	/// <summary>
	/// Points are multiplied and rounded up, so 15 at x1.5 gives 22.5, which becomes 23. The same
	/// amount feeds bgScore.
	/// </summary>
	public void UpdateScore(int val)
	{
		playerScore += Mathf.CeilToInt(val * scoreMult);
		bgScore += Mathf.CeilToInt(val * scoreMult);

		// Shows a capped text above 999,999,999, while playerScore keeps counting.
		if(playerScore > 999999999)
		{
			scoreLabel.text = "999,999,999+";
		}
		else
		{
			scoreLabel.text = string.Empty + playerScore;
		}


		// When bgScore passes the current threshold, a background promo is requested and the next
		// threshold is used. After the last one, both the index and bgScore restart at 0. At most
		// one threshold is passed per call.
		if(bgScore > promoScoreArray[currBGScoreIdx])
		{
			bgManager.shouldShowPromo = true;
			currBGScoreIdx++;
			if(currBGScoreIdx >= promoScoreArray.Length)
			{
				currBGScoreIdx = 0;
				bgScore = 0;
			}
		}

		// Plays the unlock banner at most once per round, unlocks the area and adds it to
		// pd.unlockedLevels without duplicates. The banner's exit trigger fires after 2 s.
		if (playerScore >= unlockScore && !hasShownUnlock) 
		{
			Debug.Log("should unlock level");
			unlockAnimator.SetTrigger("enter");
			hasShownUnlock = true;
			if (!string.IsNullOrEmpty (unlockLevel)) 
			{
				MadLevelProfile.SetLocked (unlockLevel, false);
				if(!pd.unlockedLevels.Contains(unlockLevel))
				{
					pd.unlockedLevels.Add (unlockLevel);
				}
			} 
			Invoke("HideUnlockPopup", 2.0f);

			#region ANALYTICS
			string action = levelName;
			if(levelName == "Default")
			{
				action = "Cityscape";
			}
			if(AnalyticsClass.Instance != null)
			{
				AnalyticsClass.Instance.SendEvent("Game Statistics", "Level Unlock", "Unlocked " + action + " via Points", 1);
			}

			// Reports "Unlocked All Levels" when every profile level is now unlocked.
			List<string> levelNameList = MadLevelProfile.GetLevelNames();
			int unLockedLevelCtr = 0;
			foreach(string str in levelNameList)
			{
				if(!MadLevelProfile.IsLocked(str))
				{
					unLockedLevelCtr++;
				}
			}

			if(unLockedLevelCtr == levelNameList.Count)
			{
				if(AnalyticsClass.Instance != null)
				{
					AnalyticsClass.Instance.SendEvent("Game Statistics", "Level Unlock", "Unlocked All Levels", 1);
				}
			}
			#endregion ANALYTICS
		}
	}

	void HideUnlockPopup()
	{
		unlockAnimator.SetTrigger("exit");
	}

	/// <summary>
	/// Works only in GAME. The booster timer icon is added only when currentBoost exactly equals
	/// the boostTime of boosts[0] or boosts[1], so the tutorial's 5 s or the continue's 1.5 s gets
	/// an icon only if it matches one of them.
	/// </summary>
	void ForceEmpress()
	{
		if(currentState != GameState.GAME)
			return;
		
		Debug.Log("Force empress activate!");

		if(currentBoost == boosts[0].boostTime)
		{
			tim.AddIcon(TimerIcon.TimerIconType.BOOSTER_1);
			initBoostType = TimerIcon.TimerIconType.BOOSTER_1;
		}

		if(currentBoost == boosts[1].boostTime)
		{
			tim.AddIcon(TimerIcon.TimerIconType.BOOSTER_2);
			initBoostType = TimerIcon.TimerIconType.BOOSTER_2;

		}


		player.ForceEmpress (currentBoost);
	}

	bool startEmpressCountdown;
	float startEmpressTimer;

	/// <summary>
	/// Freezes the player as kinematic at the centre of the screen in PRE_EMPRESS and starts the
	/// transform animation. The actual empress start comes later, through CallEmpress and the
	/// startEmpressCountdown timer in Update.
	/// </summary>
	public void ActivateEmpress()
	{
		if(currentState != GameState.GAME)
			return;

		if(PlaylistController.InstanceByName("Looping", false) != null)
		{
			MasterAudio.StopPlaylist("Looping");
		}

		player.ChangeCharState (CharacterBehavior.CharacterState.PRE_EMPRESS);

		#region BURST_CALL
		player.hasEmpressHorizontalLock = true;
		#endregion BURST_CALL

		CancelInvoke("ActualEmpress");

		empressAnimator.TriggerTransform();

		player.ownBody.velocity = new Vector3 (0.0f, 0.0f, 0.0f);
		player.ownBody.isKinematic = true;
		Vector3 targetPos = cameraObj.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, 10.0f));
		player.transform.position = new Vector3 (targetPos.x, targetPos.y, targetPos.z);
		player.SetTargetXValue(0.0f);
		tim.AddIcon (TimerIcon.TimerIconType.EMPRESS);

		MasterAudio.PlaySound (empressSound, 1.0f, 1.0f);
		MasterAudio.PlaySound(voEmpress[UnityEngine.Random.Range(0, voEmpress.Length)]);

	}

	public void CallEmpress()
	{
		StartCoroutine("CallEmpressAnimation");
	}

	/// <summary>
	/// Waits one frame, then plays the empress animation and starts the countdown that Update
	/// completes.
	/// </summary>
	private IEnumerator CallEmpressAnimation()
	{
		yield return new WaitForSeconds(0.0f);
		player.charAnim.PlayEmpress();
		player.EnDisableEmpressItems(true);
		startEmpressCountdown = true;
		startEmpressTimer = 0.0f;
	}

	/// <summary>
	/// Makes the player's body dynamic again before DoEmpress.
	/// </summary>
	private void ActualEmpress()
	{

		player.ownBody.isKinematic = false;
		player.DoEmpress ();
	}

	/// <summary>
	/// Calling it while the magnet is already active resets the timer, so the full duration starts
	/// again.
	/// </summary>
	public void ActivateMagnet()
	{
		if(currentState != GameState.GAME)
			return;

		isMagnetActive = true;
		magnetTimer = 0.0f;
		tim.AddIcon (TimerIcon.TimerIconType.MAGNET);
		magnetAura.SetActive(true);

		MasterAudio.PlaySound(voMagnet[UnityEngine.Random.Range(0, voMagnet.Length)]);
	}

	public void ActivatePartyTime()
	{
		if(currentState != GameState.GAME)
			return;
		
		isPartying = true;
		partyTimer = 0.0f;
		ReadjustPartyBubbles ();
		tim.AddIcon (TimerIcon.TimerIconType.PARTY);
		giantBallsBG.SetActive(true);

		MasterAudio.PlaySound(voPartyTime[UnityEngine.Random.Range(0, voPartyTime.Length)]);
	}

	/// <summary>
	/// Calling it while kaching is already active resets the timer and calls UpgradeCoin(1) on
	/// every active coin again.
	/// </summary>
	public void ActivateKaching()
	{
		if(currentState != GameState.GAME)
			return;
		
		isKachinging = true;
		kachingTimer = 0.0f;
		ReadjustCoins ();
		tim.AddIcon (TimerIcon.TimerIconType.KACHING);
		kachingAura.SetActive(true);

		MasterAudio.PlaySound(voKaching[UnityEngine.Random.Range(0, voKaching.Length)]);
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so pooled bubbles waiting to be spawned are
	/// untouched. They pick up the party state when SetupInitialBubbles spawns them.
	/// </summary>
	private void ReadjustPartyBubbles()
	{
		Bubble[] bubbles = FindObjectsOfType<Bubble> ();

		for (int i = 0; i < bubbles.Length; i++) 
		{
			if (isPartying) 
			{
				bubbles [i].IsPartying (true);
			} 
			else 
			{
				bubbles [i].IsPartying (false);
			}
		}
	}

	private void ReadjustCoins()
	{
		Coin[] coins = FindObjectsOfType<Coin> ();

		for (int i = 0; i < coins.Length; i++) 
		{
			if (isKachinging) 
			{
				coins [i].UpgradeCoin(1);
			} 
			else 
			{
				coins [i].UpgradeCoin(-1);
			}
		}
	}

	/// <summary>
	/// The label is capped above 999,999 while totalCoins keeps counting. DoGameOver or a quit from
	/// the pause menu adds the total to pd.coins.
	/// </summary>
	public void AddCoin(int coinVal)
	{
		totalCoins += coinVal;
		if(totalCoins > 999999)
		{
			totalCoinsLabel.text = "999,999+";
		}
		else
		{
			totalCoinsLabel.text = string.Empty + totalCoins;
		}
	}

	/// <summary>
	/// Toggles the pause and does nothing in the tutorial or in START. Pausing hides the pause
	/// button and opens the pause popup, and unpausing comes back through CountdownToPlay.
	/// </summary>
	public void DoPause()
	{
		if(!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) || forceTutorial || currentState == GameState.START)
			return;
		
		isPaused = !isPaused;
		if(isPaused)
		{
			empressAnimator.PauseAnimations(true);
			ps.Pause();
			pauseButton.SetActive(false);
			ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("Pause-Popup", "Pause Menu", "Game Paused", "RESUME", "QUIT", PauseMenuCallback);
		}
		else
		{
			empressAnimator.PauseAnimations(false);
			ps.Play();
			pauseButton.SetActive(true);
		}
		player.PausePlayer(isPaused, true);
	}

	/// <summary>
	/// Button 0 resumes after a countdown. Any other button credits the round's coins, then either
	/// shows the mystery box (with pauseOverride set) or loads area select.
	/// </summary>
	public void PauseMenuCallback(int btnSelected)
	{
		if(btnSelected == 0)
		{
			StartCoroutine(CountdownToPlay());
		}
		else
		{
			pd.Reset ();
			pd.coins += totalCoins;
			pd.Save ();

			if(gotMysteryBox)
			{
				ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
				pauseOverride = true;
				Invoke("ShowMysteryBox", 0.4f);
			}
			else
			{
				if (window != null) 
				{
					window.gameObject.SetActive(true);
					if(wl == null)
					{
						wl = FindObjectOfType<WindowListener>();
					}
					if(wl != null)
					{
						Debug.Log("found window listener");
						wl.UpdateWindow();
					}
				}
				SceneManager.LoadScene ("Loader(AreaSelect)");
			}
		}
	}

	bool pauseOverride = false;

	/// <summary>
	/// Counts down inside the pause popup on Time.deltaTime, then hides the popup and calls DoPause
	/// again, which toggles isPaused back to false.
	/// </summary>
	IEnumerator CountdownToPlay()
	{
		float timer = 0.0f;
		GoodPopupPause pausePopup = ElnovexSingleton<GoodPopupManager>.instance.currentPopup as GoodPopupPause;
		pausePopup.display.SetActive(false);
		pausePopup.countdown.gameObject.SetActive(true);
		pausePopup.countdown.text = "3";
		while (timer < 3.0f) 
		{
			timer += Time.deltaTime;
			int val = Mathf.FloorToInt(timer);
			val = 3 - val;
			pausePopup.countdown.text = val + string.Empty;
			if(val == 0)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		ElnovexSingleton<GoodPopupManager>.instance.HidePopup(); 
		DoPause();
	}

	#region ANALYTICS
	public void StartAnalytics()
	{
	}
	#endregion ANALYTICS

	#region NOTIFICATION ACTION
	/// <summary>
	/// Despawns every object tagged MysteryBox and stops new boxes from spawning for the rest of
	/// the round.
	/// </summary>
	public void GetMysteryBox()
	{
		gotMysteryBox = true;
		GameObject[] objects = GameObject.FindGameObjectsWithTag ("MysteryBox");
		foreach (GameObject obj in objects)
		{
			DespawnFX(obj);
		}
	}

	#endregion NOTIFICATION ACTION

	/// <summary>
	/// Past the last step, ends the tutorial and hands control back in GAME. Otherwise it shows the
	/// instruction, switches to TUTORIAL, and places the hot spot on the step's paired ball unless
	/// the step advances on a direct click.
	/// </summary>
	public void ShowNextTutorial()
	{
		foreach(GameObject go in tutorialStops)
		{
			go.SetActive(false);
		}

		if (currTutIdx >= allTutorialSteps.Length) 
		{
			isInTutorial = false;
			player.charAnim.anneAnimator.speed = 1.0f;
			player.ownBody.isKinematic = false;
			currentState = GameState.GAME;
		}
		else 
		{
			tutPopup.gameObject.SetActive(true);
			tutPopup.instructionsText.text = allTutorialSteps [currTutIdx].instruction;
			currentState = GameState.TUTORIAL;
			isInTutorial = true;
			GameObject hs = null;
			if(allTutorialSteps [currTutIdx].directMoveToNextStep)
			{
				hs = null;
			}
			else
			{
				hs = hotSpot;
			}
			if (hs != null) 
			{
				hs.SetActive(true);
				hs.transform.position = new Vector3(allTutorialSteps [currTutIdx].pairedBall.transform.position.x, allTutorialSteps [currTutIdx].pairedBall.transform.position.y, allTutorialSteps [currTutIdx].pairedBall.transform.position.z);
			}
			allowTutorialInput = true;

		}
	}

	/// <summary>
	/// Steps that advance directly just move on. Otherwise the player is steered toward the hot
	/// spot. After the last step, the boost is zeroed and the animator frozen until
	/// CountdownToStartTutorial restarts play.
	/// </summary>
	public void HotSpotPressed()
	{
		if(!allowTutorialInput)
			return;

		if (allTutorialSteps [currTutIdx].directMoveToNextStep) 
		{
			currTutIdx++;
			hotSpotStatic.SetActive(false);
			ShowNextTutorial ();
			return;
		}

		tutPopup.gameObject.SetActive (false);
		player.hasForcedMousePos = true;
		player.ownBody.isKinematic = false;
		player.forcedMousePos = new Vector3 (hotSpot.transform.position.x, hotSpot.transform.position.y, player.transform.position.z);
		hotSpot.SetActive (false);

		currTutIdx++;
		if (currTutIdx >= allTutorialSteps.Length) 
		{
			currentState = GameState.TUTORIAL;
			currentBoost = 0.0f;
			player.charAnim.anneAnimator.speed = 0.0f;
			StartCoroutine (CountdownToStartTutorial());
		} 
		else 
		{	
			player.charAnim.anneAnimator.speed = 1.0f;
			currentState = GameState.GAME;
		}

	}

	public bool IsGameInTutorial()
	{
		return isInTutorial;
	}

	public List<PowerupPickup.PowerupType> GetAvailablePowerups()
	{
		return availablePowerups;
	}

	/// <summary>
	/// Losing focus during active play pauses the game, so the player returns to the pause popup.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) 
	{

		if (!hasFocus) 
		{

			if (!isPaused && (currentState == GameState.GAME) ) 
			{
				DoPause();
			}
		}

	}

	/// <summary>
	/// Turns on the shine that ShowMysteryBox hid.
	/// </summary>
	public void ShowRays()
	{
		if (rays != null) 
		{
			rays.SetActive(true);
		}
	}
}
