/*
 * Implements the currency and save handler interfaces by passing grants to player data found on
 * named scene objects. OnEnable looks up GameController, AreaSelectAdapter and Window by name and
 * creates a fresh PlayerData; each grant method does nothing when its target object was not found.
 * ImportSaveJSON loads a save string into that PlayerData and pushes it into prefs, level unlocks
 * and the level select screen, while ExportSaveJSON returns an empty string.
 */
using UnityEngine;
using Subscription.Tools;

public class ProfileAdapter : MonoBehaviour, ICurrencyHandler, ISaveHandler
{
	GameObject gameController;
	GameObject areaSelectAdapter;
	GameObject windowListener;
	
	PlayerData pd;

	public virtual void AddGold(int amount)
	{
		if (gameController != null)
		{
			// Coins go to GameController's PlayerData and are saved at once.
			gameController.GetComponent<GameController>().pd.coins += amount;
			gameController.GetComponent<GameController>().pd.Save();
		}
	}

	public virtual void AddMultiplierx15(int amount)
	{
		if (gameController != null)
		{
			// Adds one to slot 0 of multiplierInventory; the x20 variant uses slot 1.
			gameController.GetComponent<GameController>().pd.multiplierInventory[0]++;
			gameController.GetComponent<GameController>().pd.Save();
		}
	}

	public virtual void AddMultiplierx20(int amount)
	{
		if (gameController != null)
		{
			gameController.GetComponent<GameController>().pd.multiplierInventory[1]++;
			gameController.GetComponent<GameController>().pd.Save();
		}
	}

	public virtual void AddBoost5Sec(int amount)
	{
		if (gameController != null)
		{
			// Boosters follow the same pattern: slot 0 for the 5 second boost, slot 1 for the 8
			// second boost.
			gameController.GetComponent<GameController>().pd.boosterInventory[0]++;
			gameController.GetComponent<GameController>().pd.Save();
		}
	}

	public virtual void AddBoost8Sec(int amount)
	{
		if (gameController != null)
		{
			gameController.GetComponent<GameController>().pd.boosterInventory[1]++;
			gameController.GetComponent<GameController>().pd.Save();
		}
	}

	public virtual void AddGems(int amount)
	{
		if (areaSelectAdapter != null)
		{
			areaSelectAdapter.GetComponent<AreaSelectAdapter>().playerdata.AddGems(amount);
		}
	}
	
	public virtual void ImportSaveJSON(string save)
	{

		Debug.Log ("save====: "+save);
		// Import returns the PlayerData to use, which replaces pd; it is saved and then read back
		// from prefs before any screen reads it.
		pd = pd.Import(save);
		pd.Save();
		pd.ReadFromPrefs();
		Debug.Log ("Export : " + pd.Export ());
		if(windowListener != null){
			windowListener.GetComponent<WindowListener>().UpdateWindow();
		}
		// A finished tutorial marks the game screen's first run as done and removes the tutorial
		// object and popup.
		if (pd.tutorialDone) {
			PlayerPrefs.SetInt (PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			Destroy (FindObjectOfType<InGameTutorialAdapter> ().gameObject);
			ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup ();
		}

		// unlockedLevels, levels and highScores are walked by the same index: level i is unlocked,
		// its child marker under levels[i] is enabled, and highScores[i] is shown there.
		for (int i = 0; i < pd.unlockedLevels.Count; i++) {
			MadLevelManager.MadLevelProfile.SetLocked (pd.unlockedLevels[i], false);
			areaSelectAdapter.GetComponent<AreaSelectAdapter> ().levels [i].transform.FindChild (pd.unlockedLevels [i]).GetComponent<MadLevelManager.MadSprite> ().enabled = true;
			areaSelectAdapter.GetComponent<AreaSelectAdapter> ().levels [i].transform.FindChild ("highscore-value").GetComponent<MadLevelManager.MadText> ().text = pd.highScores [i].ToString();
		}
		areaSelectAdapter.GetComponent<AreaSelectAdapter> ().LoadDataFromServer();
		windowListener.GetComponent<WindowListener> ().IsAvailableCostume ();
	}
	
	public virtual string ExportSaveJSON()
	{
		return string.Empty;
	}

	void OnEnable(){
		pd = new PlayerData ();
		gameController = GameObject.Find("GameController");
		areaSelectAdapter = GameObject.Find("AreaSelectAdapter");
		windowListener = GameObject.Find("Window");
	}
}

/// <summary>
/// Plain field set for currency counts, unlocked costumes and levels, and power-up use counts and
/// levels.
/// </summary>
public class SaveData{
	public int coinCount;
	public int gemCount;
	public string[] costumesUnlocked;
	public string[] levelsUnlocked;
	public int empressUseCount;
	public int magnetUseCount;
	public int enlargeBallUseCount;
	public int coinUpgradeUseCount;
	public int empressLevel;
	public int magnetLevel;
	public int enlargeBallLevel;
	public int coinUpgradeLevel;
}
