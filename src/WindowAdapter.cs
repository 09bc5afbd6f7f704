/*
 * Persistent navigation bar shared across scenes. The first instance survives scene loads and
 * later duplicates destroy themselves. Each Load method records the current tab in buttonName,
 * loads the matching loader scene and calls SceneListener, which disables the button whose object
 * name matches that tab. The bar also follows tutorial steps from InGameTutorialAdapter and
 * restores the upper and lower bars when AreaSelect is reported loaded. On Escape it offers to
 * quit once the first-run key exists.
 */
using UnityEngine;
using PathologicalGames;
using Subscription;
using MadLevelManager;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using ShockUI;
using Elnovex;

public class WindowAdapter : ElnovexSingleton<MonoBehaviour>
{
	public static WindowAdapter Instance {get;private set;}
	[SerializeField] public GameObject upper;
	[SerializeField] public GameObject lower;
	[SerializeField] public WindowListener windowListener;
	[SerializeField] public UIPanel popupPanel;
	[SerializeField] public UIButton[] button;
	[SerializeField] public UISprite overlay;
	[SerializeField] public Camera cam;
	public GameObject tutorial;
	public delegate void UpgradeDelegate();
	/// <summary>
	/// Raised only from LoadUpgrade, and only while tutorial mode is on.
	/// </summary>
	public static event UpgradeDelegate upgrade;

	string sceneName;
	string buttonName;
	bool tutorialMode;

	public void Awake()
	{
		// A later copy destroys its own object, so only the first instance is kept across loads.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			
			DontDestroyOnLoad(gameObject);
		}
	}

	public void OnEnable()
	{
		InGameTutorialAdapter.InTutorialMode += TutorialMode;
		SceneLoader.OnLoaded += OnLoaded;
		// Replaces any inspector value with the popup manager's panel. Update and QuitCallback
		// later change its depth.
		popupPanel = ElnovexSingleton<GoodPopupManager>.instance.gameObject.GetComponent<UIPanel>();
	}
	public void OnDisable()
	{
		InGameTutorialAdapter.InTutorialMode -= TutorialMode;
		SceneLoader.OnLoaded -= OnLoaded;
	}
	void Start () 
	{
		// Area select is the starting tab, so its button starts disabled.
		buttonName = "area";
		SceneListener();
	}
		
	public void CheckWindowActivate()
	{
		if(lower.activeSelf==false)
		{
			Debug.Log("activeSelf here");
			lower.SetActive(true);
			upper.SetActive(true);
		}
	}
	public void LoadCostume()
	{
		buttonName = "costumes";
		windowListener.IsAvailableCostume();
		LoaderSceneAdapter("Loader(Costume)");
		SceneListener();
	}

	public void LoadUpgrade()
	{
		buttonName = "upgrades";
		windowListener.IsAvailableCostume();
		LoaderSceneAdapter("Loader(Upgrade)");
		SceneListener();
		// In tutorial mode the overlay is hidden and any upgrade listeners are notified.
		if (tutorialMode)
		{
			overlay.gameObject.SetActive(false);

			if (upgrade != null) 
			{
				upgrade.Invoke();
			}
		}
	}

	public void LoadBulletin()
	{
		buttonName = "bulletin";
		windowListener.IsAvailableCostume();
		LoaderSceneAdapter("Loader(Bulletin)");
		SceneListener();
		SubscriptionAccount.IsFreshBulletin = false;
	}

	/// <summary>
	/// Unlike the other tabs, this does not call SceneListener here. Button states are refreshed in
	/// OnLoaded when "AreaSelect" is reported.
	/// </summary>
	public void LoadAreaSelect()
	{
		LoaderSceneAdapter("Loader(AreaSelect)");
		buttonName = "area";
		windowListener.IsAvailableCostume();
	}

	public void LoadPowerup(bool enable)
	{
		// If the reference is missing, it is found by the name "_Lower" before being shown or
		// hidden.
		if(lower==null)
			lower = GameObject.Find("_Lower");
		lower.SetActive(enable);
	}

	public void LoaderSceneAdapter(string scene)
	{
		SceneManager.LoadScene(scene);
	}

	public void SceneListener()
	{
		// For Leaderboards and HowToPlay every button is enabled. Otherwise only the button whose
		// name equals buttonName is disabled: "upgrades" disables just the button named
		// "upgrades".
		for(int i = 0; i < button.Length; i++)
		{
			if (buttonName == "Leaderboards" || buttonName == "HowToPlay") 
			{
				button[i].isEnabled = true;
			}
			else if(button[i].gameObject.name == buttonName)
			{				
				button[i].isEnabled = false;
			}
			else
			{
				button[i].isEnabled = true;
			}
		}
	}

	public void LoadLeaderboards()
	{
		buttonName = "Leaderboards";
		LoaderSceneAdapter("Loader(Leaderboards)");
		SceneListener();
	}

	public void LoadHowToPlay()
	{
		buttonName = "HowToPlay";
		LoaderSceneAdapter("Loader(HowToPlay)");
		SceneListener();
	}

	void Update()
	{
		// Escape is ignored while an active notification with "Loading" in its name exists, and
		// before the first-run key is set. Otherwise the panel is raised to depth 200 so the quit
		// prompt shows above it.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			ShockNotification[] popups = FindObjectsOfType<ShockNotification>();
			bool isLoading = false;

			foreach (ShockNotification popup in popups)
			{
				if (popup.name.Contains("Loading"))
				{
					if (popup.gameObject.activeSelf)
					{
						isLoading = true;
					}
				}
			}
			if (isLoading == false )
			{
				if (PlayerPrefs.HasKey (PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
				{
					popupPanel = ElnovexSingleton<GoodPopupManager>.instance.gameObject.GetComponent<UIPanel>();
					popupPanel.depth = 200;
					ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("Generic-2Button", string.Empty, "Quit game?", "YES", "NO", QuitCallback, null);
					Debug.Log (" GetKeyDown Time.timeScale : " + Time.timeScale);

					Debug.Log ("popupPanel.depth :" + popupPanel.depth);
				}
			}
		}		
	}
	/// <summary>
	/// Button 0 quits. Button 1 puts the panel back to depth 90 and closes the prompt.
	/// </summary>
	public void QuitCallback(int btnIdx)
	{
		if (btnIdx == 0) 
		{
			Application.Quit();
		}

		if (btnIdx == 1) 
		{
			popupPanel.depth = 90;
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
		}
	}

	/// <summary>
	/// Step codes: "2" turns tutorial mode on and shows the overlay, "3" hides it, "4" shows it,
	/// and "5" also raises the overlay and camera depths. Codes other than these and "7" change
	/// nothing.
	/// </summary>
	public void TutorialMode(string mode)
	{
		if(mode == "2")
		{

			tutorialMode = true;
			overlay.gameObject.SetActive(true);
		}
		else if (mode == "3")
		{
			overlay.gameObject.SetActive(false);
		}
		else if (mode == "4") 
		{
			overlay.gameObject.SetActive(true);
		}
		else if (mode == "5") 
		{
			overlay.depth = 6;
			cam.depth = 55;
			overlay.gameObject.SetActive(true);
		}

		// Step "7" ends the tutorial. It sets the first-run key that Update and OnLoaded check,
		// records tutorialDone, returns to area select and gives the upgrades button its normal
		// sprite.
		if(mode=="7")
		{
			overlay.gameObject.SetActive(false);
			Destroy(tutorial);
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);

			// Starts from the stored prefs values, changes only tutorialDone, then saves.
			PlayerData saveData = new PlayerData();
			saveData.ReadFromPrefs();
			saveData.tutorialDone = true;
			saveData.Save();

			tutorialMode = false;
			buttonName = "area";
			LoadAreaSelect();
			for (int i = 0; i < button.Length; i++) 
			{
				if(button[i].gameObject.name=="upgrades")
				{
					button[i].GetComponent<UISprite>().spriteName="btn_upgrades";
				}
			}
		}
	}

	/// <summary>
	/// On AreaSelect it shows both bars again and removes any leftover tutorial adapter once the
	/// first-run key exists. It then refreshes the button states.
	/// </summary>
	public void OnLoaded(string scene)
	{
		if (scene == "AreaSelect")
		{
			if(lower.gameObject.activeSelf == false)
			{
				lower.gameObject.SetActive(true);

			}

			if(upper.gameObject.activeSelf == false)
			{
				upper.gameObject.SetActive(true);
			}

			if (PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
			{
				InGameTutorialAdapter tutorialAdapter = FindObjectOfType<InGameTutorialAdapter>();
				if (tutorialAdapter != null)
				{
					Debug.Log("Destroy tuts");
					Destroy(tutorialAdapter.gameObject);
				}
			}
			SceneListener();
		}
	}

	/// <summary>
	/// Reapplies the sound effect and music settings from AudioController.
	/// </summary>
	public void CheckBgmxSfx()
	{
		AudioController.Instance.SFXSetting();
		AudioController.Instance.BGMSetting();
	}
}
