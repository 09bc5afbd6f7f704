using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's save. Each field is kept in PlayerPrefs under its own key: the field name with a
/// capital first letter, or the key other scripts already read and write for the same value
/// (upgrade levels under the upgrade item names, the best score under PLAYER_HISCORE). Lists are
/// kept as JSON. Export and Import carry the whole save as one JSON object named by the fields.
/// </summary>
public class PlayerData
{
	public int coins;
	public int gems;
	public int highScore;
	public List<string> costumes = new List<string> { "Default" };
	public List<string> levels = new List<string> { "Default", "Safari", "Bon Voyage", "Market Aisle" };
	public List<int> highScores = new List<int> { 0, 0, 0, 0 };
	public string isUsed = "Default";
	public int theEmpressLevel;
	public int magneticBagLevel;
	public int partyTimeLevel;
	public int kaChingLevel;
	public int powerupTheEmpress;
	public int powerupMagneticBag;
	public int powerupPartyTime;
	public int powerupKaChing;
	public float boostTime;
	public float scoreMultiplier = 1;
	public bool tutorialDone;
	public int boxesOpenedCnt;
	public int[] boosterInventory = new int[2];
	public int[] multiplierInventory = new int[2];
	public List<string> unlockedLevels = new List<string> { "Default" };

	static readonly FieldInfo[] fields = typeof(PlayerData).GetFields(BindingFlags.Public | BindingFlags.Instance);

	static readonly Dictionary<string, string> sharedKeys = new Dictionary<string, string>
	{
		{ "highScore", PrefsKeyNames.PLAYER_HISCORE },
		{ "theEmpressLevel", "TheEmpress" },
		{ "magneticBagLevel", "MagneticBag" },
		{ "partyTimeLevel", "PartyTime" },
		{ "kaChingLevel", "KaChing" }
	};

	static readonly JsonSerializerSettings importSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

	// Each key's value as this copy last read or wrote it. Save writes only the fields changed
	// since, so a copy never puts back what another copy or a direct PlayerPrefs write changed.
	Dictionary<string, string> stored = new Dictionary<string, string>();

	static string Key(FieldInfo f)
	{
		string key;
		return sharedKeys.TryGetValue(f.Name, out key) ? key : char.ToUpper(f.Name[0]) + f.Name.Substring(1);
	}

	string Text(FieldInfo f)
	{
		return JsonConvert.SerializeObject(f.GetValue(this));
	}

	/// <summary>
	/// A field without a saved key gets its default value.
	/// </summary>
	public void ReadFromPrefs()
	{
		PlayerData fresh = new PlayerData();
		foreach (FieldInfo f in fields)
		{
			string key = Key(f);
			if (!PlayerPrefs.HasKey(key))
			{
				f.SetValue(this, f.GetValue(fresh));
				stored.Remove(key);
				continue;
			}
			Type t = f.FieldType;
			if (t == typeof(int))
			{
				f.SetValue(this, PlayerPrefs.GetInt(key));
			}
			else if (t == typeof(float))
			{
				f.SetValue(this, PlayerPrefs.GetFloat(key));
			}
			else if (t == typeof(bool))
			{
				f.SetValue(this, PlayerPrefs.GetInt(key) != 0);
			}
			else if (t == typeof(string))
			{
				f.SetValue(this, PlayerPrefs.GetString(key));
			}
			else
			{
				f.SetValue(this, JsonConvert.DeserializeObject(PlayerPrefs.GetString(key), t));
			}
			stored[key] = Text(f);
		}
	}

	public void Save()
	{
		foreach (FieldInfo f in fields)
		{
			string key = Key(f), text = Text(f), old;
			if (stored.TryGetValue(key, out old) && old == text)
			{
				continue;
			}
			object v = f.GetValue(this);
			if (v is int)
			{
				PlayerPrefs.SetInt(key, (int)v);
			}
			else if (v is float)
			{
				PlayerPrefs.SetFloat(key, (float)v);
			}
			else if (v is bool)
			{
				PlayerPrefs.SetInt(key, (bool)v ? 1 : 0);
			}
			else
			{
				PlayerPrefs.SetString(key, v as string ?? text);
			}
			stored[key] = text;
		}
	}

	public string Export()
	{
		return JsonConvert.SerializeObject(this);
	}

	/// <summary>
	/// Returns a new PlayerData holding the JSON's values (defaults for fields it lacks); its Save
	/// writes every field.
	/// </summary>
	public PlayerData Import(string json)
	{
		return JsonConvert.DeserializeObject<PlayerData>(json, importSettings);
	}

	/// <summary>
	/// Puts the run values back to neutral: no boost time, a score multiplier of 1.
	/// </summary>
	public void Reset()
	{
		boostTime = 0;
		scoreMultiplier = 1;
	}

	/// <summary>
	/// The saved score of the level, or -1 when the level has none.
	/// </summary>
	public int GetHighScore(string level)
	{
		int i = levels.IndexOf(level);
		return i >= 0 && i < highScores.Count ? highScores[i] : -1;
	}

	public void SetHighScore(string level, int score)
	{
		int i = levels.IndexOf(level);
		if (i >= 0 && i < highScores.Count)
		{
			highScores[i] = score;
			highScore = Math.Max(highScore, score);
		}
	}

	/// <summary>
	/// The best score over all levels; also written to PLAYER_HISCORE, which is what gets posted.
	/// </summary>
	public int HighScore()
	{
		highScore = Math.Max(highScore, highScores.DefaultIfEmpty(0).Max());
		PlayerPrefs.SetInt(PrefsKeyNames.PLAYER_HISCORE, highScore);
		return highScore;
	}
}
