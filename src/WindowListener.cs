/*
 * Top bar showing coin and gem totals plus an exclamation marker for newly available costumes.
 * UpdateWindow reloads player data from prefs before writing the labels. IsAvailableCostume counts
 * the player's levels that MadLevelProfile reports unlocked. It shows the marker while fewer
 * costumes are recorded than that count and hides it when they match. It runs again whenever a
 * level-unlock or costume-unlock event fires.
 */
using UnityEngine;
using MadLevelManager;

public class WindowListener : MonoBehaviour 
{
	[SerializeField] public UILabel coins;
	[SerializeField] public UILabel gems;
	[SerializeField] public UISprite exclamation;

	PlayerDataAdapter playerdata;
	
	public void OnEnable()
	{
		playerdata = FindObjectOfType<PlayerDataAdapter>();
		AreaSelectAdapter.LevelIsUnlock += LevelIsUnlock;
		CostumeGroupDisplay.UnLockCostume += UnLockCostume;
	}
	public void OnDisable()
	{
		AreaSelectAdapter.LevelIsUnlock -= LevelIsUnlock;
		CostumeGroupDisplay.UnLockCostume -= UnLockCostume;
	}
	public void Start () 
	{
		UpdateWindow();
		IsAvailableCostume();
	}
	
	public void UpdateWindow()
	{
		playerdata = FindObjectOfType<PlayerDataAdapter>();

		playerdata.playerAdapter.ReadFromPrefs();

		coins.text = playerdata.playerAdapter.coins.ToString();
		gems.text = playerdata.playerAdapter.gems.ToString();

		Debug.Log("updated"); 

	}

	public PlayerDataAdapter GetPDAdapter()
	{
		return playerdata;
	}

	public void IsAvailableCostume()
	{
		int unlocked = 0;
		var levelsCostume = playerdata.playerAdapter.levels;
		var displayedCostumes = playerdata.playerAdapter.costumes;

		for (int i=0;i<levelsCostume.Count;i++)
		{
			if (!MadLevelProfile.IsLocked(levelsCostume[i]))
			{
				unlocked++;
			}
		}

		// When more costumes are recorded than levels unlocked, the marker keeps its current
		// state.
		if (displayedCostumes.Count < unlocked)
		{
			exclamation.enabled = true;
		}
		else if (displayedCostumes.Count == unlocked)
		{
			exclamation.enabled = false;
		}
	}

	private void LevelIsUnlock()
	{
		IsAvailableCostume();
	}

	private void UnLockCostume()
	{
		IsAvailableCostume();
	}

}
