/*
 * Runs the area select screen. It hooks click and tap handlers to every icon of the current level
 * layout, shows saved high scores on them, and offers to unlock locked areas for gems. Unity calls
 * Awake, then OnEnable, then Start, so the icon list and player data filled in OnEnable are ready
 * when Start writes the scores. Clicking a locked icon stores that icon and its price in fields.
 * The popup's button callback later reads them to unlock the area, save, charge gems and raise
 * LevelIsUnlock.
 */
using UnityEngine;
using MadLevelManager;
using System.Collections.Generic;
using Elnovex;

public class AreaSelectAdapter : MonoBehaviour {

	public int highscore;
	/// <summary>
	/// Price of the area whose unlock popup is open; set together with currentIcon in OnIconClicked
	/// and charged in OnButtonCallback.
	/// </summary>
	private int currentPrice;

	[SerializeField] public
	AreaConfig areaSelect;

	[SerializeField] public
	MadLevelGridLayout madLayout;

	public List<MadLevelIcon> levels = new List<MadLevelIcon>();

	private MadLevelIcon currentIcon;

	public delegate void UnlockLevel();
	/// <summary>
	/// Raised after a gem purchase unlocks an area; the null check in OnButtonCallback skips it
	/// when nothing is subscribed.
	/// </summary>
	public static event UnlockLevel LevelIsUnlock;

	public PlayerDataAdapter playerdata;
	WindowAdapter windowAdapter;

	public void OnEnable()
	{
		GetAllIcon ();
		playerdata = FindObjectOfType<PlayerDataAdapter> ();
		playerdata.playerAdapter.ReadFromPrefs ();

		windowAdapter = FindObjectOfType<WindowAdapter> ();
		windowAdapter.CheckWindowActivate ();

	}

	// Use this for initialization
	public void Start () {
		SetHighScore();
	}

	public void Awake()
	{
		AnalyticsClass.Instance.SendView ("Area Select Screen");

		if (DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController").isMuted==true) {
			DarkTonic.MasterAudio.MasterAudio.UnmutePlaylist("PlaylistController");
		}

	}
		
	public void GetAllIcon()
	{

		foreach (MadLevelIcon icon in MadLevelLayout.current.GetAllIcons ()) {
		
				icon.onMouseUp += delegate(MadLevelManager.MadSprite sprite) {
					OnIconClicked ((MadLevelIcon)sprite);
				};
				icon.onTap += delegate(MadLevelManager.MadSprite sprite) {
					OnIconClicked ((MadLevelIcon)sprite);
				};
				levels.Add (icon);

				// Only unlocked icons get their child sprite of the same name enabled here.
				if (!MadLevelProfile.IsLocked (icon.name)) {
						
					icon.transform.FindChild (icon.name).GetComponent<MadLevelManager.MadSprite> ().enabled = true;
				}

		}

	}

	public void SetHighScore()
	{
		Debug.Log (" levels.Count : " + levels.Count);
		Debug.Log (" playerdata.LevelName : " + playerdata.LevelName.Count);

		// Icons are paired with player data by index, and a score is written only where the names
		// at that index match; e.g. icon 2 named "Desert" shows HighScorePerLevel[2] only if
		// LevelName[2] is also "Desert".
		for(int i = 0; i < levels.Count ; i++){
			if(levels[i].name == playerdata.LevelName[i])
			{
			levels[i].showWhenLevelUnlocked[0].GetComponent<MadLevelManager.MadText>().text = playerdata.HighScorePerLevel[i].ToString();
			} 
		}

	}

	void OnIconClicked(MadLevelIcon icon) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("button_click1");
		if(MadLevelProfile.IsLocked(icon.name)) {

			// Every config entry whose areaName equals the icon name opens the popup; "Default" is
			// shown as Cityscape, other names in upper case.
			for(int i=0;i<areaSelect.area.Length;i++){
				if(areaSelect.area[i].areaName == icon.name){
					string areaName = string.Empty;
					if (icon.name == "Default") {
						areaName = "Cityscape";
					} else {
						areaName = icon.name.ToUpper();
					}
					PopupCore.instance.ShowUnlockArea(areaName, "Earn " + areaSelect.area[i].pointsToReach
						+ " pts. at\n "+ areaSelect.area[i].areaToReachPoint+" \nto unlock or",areaSelect.area[i].price.ToString(),
						OnButtonCallback);
					currentPrice = areaSelect.area[i].price;
					currentIcon = icon;
				}
			}
			
		}
		else
		{	

			// Clicking an unlocked area hands control to the window adapter's LoadPowerup.
			windowAdapter.LoadPowerup(false);

		}
	}

	public void OnButtonCallback(int index)
	{
		// Index 0 only closes the popup; index 1 buys the area using the icon and price stored by
		// OnIconClicked; other indexes do nothing.
		if(index == 0)
		{
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
		}
		else if(index == 1)
		{
			SetAreaEnable();
			MadLevelProfile.SetLocked(currentIcon.name, false);

			// In some rare conditions you will need to apply dirty state to layout.
			// This will rebuild the level grid when next time is updated.
			madLayout.dirty = true;

			if(!playerdata.playerAdapter.unlockedLevels.Contains(currentIcon.name))
			playerdata.playerAdapter.unlockedLevels.Add(currentIcon.name);
			// DeductGems re-reads the prefs first: saved now, the added area is kept.
			playerdata.Save();

			playerdata.DeductGems(currentPrice);
			madLayout.LookAtLevel(currentIcon.name);
			ElnovexSingleton<GoodPopupManager>.instance.HidePopup();


			string levelName = currentIcon.name;
			if (currentIcon.name == "Default") {
				levelName = "Cityscape";

			}
			AnalyticsClass.Instance.SendEvent ("Game Statistics", "Level Unlock", "Unlocked " + levelName + " via Gems");

			// After each purchase all profile level names are counted, and the all-levels event is
			// sent only when none is still locked.
			List<string> allLevel =	MadLevelProfile.GetLevelNames ();
			int levelUnlockCount = 0;
			foreach(string name in allLevel){
				if (!MadLevelProfile.IsLocked (name)) {
					levelUnlockCount++;
				}
			}
			if (levelUnlockCount == allLevel.Count) {
				AnalyticsClass.Instance.SendEvent ("Game Statistics", "Level Unlock", "Unlocked All Levels");
			}


			if (LevelIsUnlock != null) {
				LevelIsUnlock ();
			}

		}
	}

	public void SetAreaEnable()
	{
		
		currentIcon.transform.FindChild (currentIcon.name).GetComponent<MadLevelManager.MadSprite> ().enabled = true;

	}
		
	public void LoadDataFromServer()
	{
		// In some rare conditions you will need to apply dirty state to layout.
		// This will rebuild the level grid when next time is updated.
		madLayout.dirty = true;
	}

}
