/*
 * Wraps a PlayerData that is read from PlayerPrefs on every enable. Its fields are exposed as
 * properties, and the class adds currency, costume, upgrade-level and inventory operations. Most
 * mutating methods re-read prefs, change one value, save, and then refresh the WindowListener
 * found in Start, so each change starts from what ReadFromPrefs has just loaded. Upgrade levels
 * are kept in a PlayerPrefs key named after the item and also, for four known items, in a
 * PlayerData field.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDataAdapter : MonoBehaviour {
//storage for playerdata
    public PlayerData playerAdapter;
    public WindowListener window;


    /// <summary>
    /// Returns the PlayerData list itself, not a copy, so a caller's edits reach the data that Save
    /// writes.
    /// </summary>
    public List<string> LevelName
    {
        get
        {
            return playerAdapter.levels;
        }
    }

    public List<int> HighScorePerLevel
    {
        get
        {
            return playerAdapter.highScores;
        }
    }

    public string IsUsed
    {
        get
        {
            return playerAdapter.isUsed;
        }
        set
        {
            playerAdapter.isUsed = value;
        }
    }

    public int Coins
    {
        get
        {
            return playerAdapter.coins;
        }
        set
        {
            playerAdapter.coins = value;
        }
    }

    public int Gems
    {
        get
        {
            return playerAdapter.gems;
        }
        set
        {
            playerAdapter.gems = value;
        }
    }

    public int PowerupTheEmpress
    {
        get
        {
            return playerAdapter.powerupTheEmpress;
        }
        set
        {
            playerAdapter.powerupTheEmpress = value;
        }
    }

    public int PowerupMagneticBag
    {
        get
        {
            return playerAdapter.powerupMagneticBag;
        }
        set
        {
            playerAdapter.powerupMagneticBag = value;
        }
    }

    public int PowerupPartyTime
    {
        get
        {
            return playerAdapter.powerupPartyTime;
        }
        set
        {
            playerAdapter.powerupPartyTime = value;
        }
    }

    public int PowerupKaChing
    {
        get
        {
            return playerAdapter.powerupKaChing;
        }
        set
        {
            playerAdapter.powerupKaChing = value;
        }
    }

    public float BoostTime
    {
        get
        {
            return playerAdapter.boostTime;
        }
        set
        {
            playerAdapter.boostTime = value;
        }
    }
    

    public float ScoreMultiplier
    {
        get
        {
            return playerAdapter.scoreMultiplier;
        }
        set
        {
            playerAdapter.scoreMultiplier = value;
        }
    }

    private void Start ()
	{
        // window is set only here, so methods that call UpdateWindow need Start to have run and a
        // WindowListener to exist.
        window = FindObjectOfType<WindowListener>();
    }

    // Use this for initialization
    void OnEnable ()
	{
        // Each enable builds a fresh PlayerData that replaces the previous instance.
        playerAdapter = new PlayerData();
        playerAdapter.ReadFromPrefs();
    }

    public void ReadData()
    {
        playerAdapter.ReadFromPrefs();
    }

    public void Save()
    {
        playerAdapter.Save();
    }

    //coins and gems related methods
    public bool HaveEnoughGems(int priceInGem)
    {
        // An equal amount counts as enough: 100 gems covers a price of 100. The check uses the
        // values in memory and does not re-read prefs.
        if (playerAdapter.gems >= priceInGem)
            return true;
        else return false;
    }

    public bool HaveEnoughCoins(int priceInCoin)
    {
        if (playerAdapter.coins >= priceInCoin)
            return true;
        else return false;
    }

    public void DeductGems(int gems)
    {
        ReadData();
        // The subtraction is not clamped at zero; HaveEnoughGems is a separate check.
        playerAdapter.gems -= gems;
        Save();
        window.UpdateWindow();
    }

    public void DeductCoins(int coins)
    {
        ReadData();
        playerAdapter.coins -= coins;
        Save();
        window.UpdateWindow();
    }

    public void AddGems(int gems)
    {
        ReadData();
        playerAdapter.gems += gems;
        Save();
        window.UpdateWindow();
    }

    public void AddCoins(int coins)
    {
        ReadData();
        playerAdapter.coins += coins;
        Save();
        window.UpdateWindow();
    }

    
    //playeradapter costume methods
	public void AddCostume(string costume)
	{
        ReadData();
        playerAdapter.costumes.Add(costume);
		Save();
        window.UpdateWindow();
    }

    /// <summary>
    /// Reads the level stored under the item's key, which is 0 if absent, and writes level+1. For
    /// the four known names it mirrors the new level into PlayerData, so "KaChing" at 2 becomes 3
    /// in both places. Any other name updates only the key, and the window is not refreshed.
    /// </summary>
    public void SetUpgradeLevel(string item)
    {
        ReadData();
        int l = PlayerPrefs.GetInt(item);
        PlayerPrefs.SetInt(item, l + 1);

        switch(item)
        {
            case "TheEmpress":
                Debug.Log("TheEmpress");
                playerAdapter.theEmpressLevel = l + 1;
                break;
            
        case "MagneticBag":
                Debug.Log("MagneticBag");
                playerAdapter.magneticBagLevel = l + 1;
                break;

            case "PartyTime":
                Debug.Log("PartyTime");
                playerAdapter.partyTimeLevel = l + 1;
                break;

            case "KaChing":
                Debug.Log("KaChing");
                playerAdapter.kaChingLevel = l + 1;
                break;
        }

        Save();
    }

    /// <summary>
    /// Only the prefs key goes to 0; PlayerData's level field keeps its value until it is reloaded.
    /// </summary>
    public void ResetUpgradeLevel(string item)
    {
        ReadData();
        PlayerPrefs.SetInt(item, 0);       
        Save();
    }

    public int GetCurrentLevel(string item)
    {
        ReadData();

        return PlayerPrefs.GetInt(item);
    }

    /// <summary>
    /// Reset is applied in memory only; no Save follows here.
    /// </summary>
    public void RefreshPowerup()
    {
        ReadData();
        playerAdapter.Reset();
    }

    /// <summary>
    /// index must lie within boosterInventory, or indexing throws.
    /// </summary>
    public int BoosterInventory(int index)
    {
        ReadData();
        return playerAdapter.boosterInventory[index];
    }

    public int MultiplierInventory(int index)
    {
        ReadData();
        return playerAdapter.multiplierInventory[index];
    }

    public void SetBoosterInventory(int index, int value)
    {
        ReadData();
        playerAdapter.boosterInventory[index] = value;
        // Unlike the currency methods, these setters save directly and do not refresh the window.
        playerAdapter.Save();
    }

    public void SetMultiplierInventory(int index, int value)
    {
        ReadData();
        playerAdapter.multiplierInventory[index] = value;
        playerAdapter.Save();
    }
}
