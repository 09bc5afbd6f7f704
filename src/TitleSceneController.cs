/*
 * Runs the title screen. After timeDelay it sends a title-screen analytics view and shows the
 * tap-to-play prompt, placed by screen aspect. A tap then loads sceneName unless a popup is open.
 * Escape opens a quit confirmation and disables the touch trigger until NO hides the popup.
 * skipTutorial marks the first run done, and skipRegistration lets any mouse click start the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Elnovex;
using DarkTonic.MasterAudio;

public class TitleSceneController : MonoBehaviour 
{
	[SerializeField]
	public GameObject tapToPlay;

	[SerializeField]
	public EasyTouchTrigger easyTouchTigger;

	[SerializeField]
	public string sceneName;

	[SerializeField]
	public float timeDelay;

	private bool isTap = false;

	public AreaConfig areaConfig;
	public CostumeConfig costumeConfig;

	private PlayerDataAdapter playerdata;
	
	public bool skipTutorial = false;

	[SoundGroupAttribute]
    public string voTitleScreen;
	
	public bool skipRegistration = false;

	public Animator anneAnimator;

	public void OnEnable()
	{
		playerdata = FindObjectOfType<PlayerDataAdapter>();
	}

	public void Start()
	{

		PlayerData playerData = new PlayerData();
		playerData.ReadFromPrefs();
		StartCoroutine(EnableSkip(timeDelay));

		if(skipTutorial)
		{
			// The prefs key is what the tutorial listener and MadLevelAdapter check, so setting it
			// turns off the in-game tutorial.
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);

			playerData.tutorialDone = true;
			playerData.Save();
		}
		
		MasterAudio.PlaySound(voTitleScreen);
	}

	public void TapToPlay()
	{
		// Taps are ignored while any popup is active, so the quit dialog can't be skipped by
		// tapping the screen.
		if(isTap || ElnovexSingleton<GoodPopupManager>.instance.HasActivePopup) return;

		SceneManager.LoadScene(sceneName);
	}


	public IEnumerator EnableSkip(float delay)
	{
		yield return new WaitForSeconds(delay);

		AnalyticsClass.Instance.SendView("Title Screen");

		Enable();
	}

	public void Enable()
	{
		tapToPlay.SetActive(true);

		// 1.0f forces float division: a screen 1080 wide and 1920 tall gives about 1.78 and takes
		// the last branch, while 768 wide and 1024 tall gives 1.33 and takes the first.
		float screenRatio = Screen.height / (1.0f * Screen.width);


		if(screenRatio < 1.5f)
		{
			tapToPlay.transform.position = new Vector3(0, -0.074f, 0f);
		}
		else if(screenRatio < 1.65f)
		{
			tapToPlay.transform.position = new Vector3(0, -0.031f, 0f);
		}
		else
		{
			tapToPlay.transform.position = new Vector3(0, 0.043f, 0f);
		}

		easyTouchTigger.enabled = true;
	}

	void Update()
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("Generic-2Button", string.Empty, "Quit game?", "YES", "NO", new UnityEngine.Events.UnityAction<int>(QuitCallback), null);
			easyTouchTigger.enabled = false;
		}

		if(skipRegistration)
		{
			if(Input.GetMouseButtonDown(0))
			{
				TapToPlay();
			}
		}

	}

	public void QuitCallback (int btnIdx)
	{
		if (btnIdx == 0)
		{
			Application.Quit();
		}
		
		if (btnIdx == 1)
		{
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
			// The trigger returns 0.3 seconds after the popup is hidden, through Invoke by method
			// name.
			Invoke("ReenableTrigger", 0.3f);
		}
	}
	
	private void ReenableTrigger ()
	{
		easyTouchTigger.enabled = true;
	}
}
