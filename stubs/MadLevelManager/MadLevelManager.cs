// Stand-in for Mad Level Manager (level map package): level configuration, lock state in PlayerPrefs, level icons.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
	public class MadLevelConfiguration
	{
		public class Level
		{
			public string name;
			public string sceneName;
			public string arguments = "";
			public bool lockedByDefault = true;
		}

		// Host-facing: the scene sets up its levels here.
		public List<Level> levels = new List<Level>();

		public Level GetLevel(int index)
		{
			return levels[index];
		}

		public Level FindLevelByName(string levelName)
		{
			return levels.Find(l => l.name == levelName);
		}
	}

	public static class MadLevel
	{
		public static MadLevelConfiguration activeConfiguration = new MadLevelConfiguration();
		// Settable by the host for a scene started directly; otherwise set by LoadLevelByName.
		public static string arguments { get; set; }

		public static void LoadLevelByName(string levelName)
		{
			MadLevelConfiguration.Level level = activeConfiguration.FindLevelByName(levelName);
			if (level == null)
			{
				Debug.LogError("Level not found: " + levelName);
				return;
			}
			arguments = level.arguments;
			SceneManager.LoadScene(level.sceneName);
		}
	}

	public static class MadLevelProfile
	{
		private const string Prefix = "MadLevel.";

		public static bool IsLocked(string levelName)
		{
			string key = Prefix + levelName + ".locked";
			if (PlayerPrefs.HasKey(key))
			{
				return PlayerPrefs.GetInt(key) != 0;
			}
			MadLevelConfiguration.Level level = MadLevel.activeConfiguration.FindLevelByName(levelName);
			return level == null || level.lockedByDefault;
		}

		public static void SetLocked(string levelName, bool locked)
		{
			PlayerPrefs.SetInt(Prefix + levelName + ".locked", locked ? 1 : 0);
		}

		public static List<string> GetLevelNames()
		{
			return MadLevel.activeConfiguration.levels.ConvertAll(l => l.name);
		}

		public static void SetLevelString(string levelName, string property, string value)
		{
			PlayerPrefs.SetString(Prefix + levelName + "." + property, value);
		}
	}

	public class MadSprite : MonoBehaviour
	{
		public delegate void InputEventHandler(MadSprite sprite);
		public InputEventHandler onMouseUp;
		public InputEventHandler onTap;
	}

	public class MadText : MadSprite
	{
		public string text = "";
	}

	public class MadPanel : MonoBehaviour
	{
		public bool ignoreInput;
	}

	public class MadDragStopDraggable : MonoBehaviour
	{
		public int dragStopCurrentIndex;
		// Host-facing: how many stops the scene's map has.
		public int dragStops = 1;
		float startX;

		// A sideways drag over a tenth of the screen moves the map one stop, leftwards to the next.
		void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				startX = Input.mousePosition.x;
			}
			else if (Input.GetMouseButtonUp(0) && System.Math.Abs(Input.mousePosition.x - startX) > Screen.width / 10f)
			{
				dragStopCurrentIndex = Mathf.Clamp(dragStopCurrentIndex + (Input.mousePosition.x < startX ? 1 : -1), 0, dragStops - 1);
			}
		}
	}

	// An icon's level is the level named like its GameObject.
	public class MadLevelIcon : MadSprite
	{
		public List<GameObject> showWhenLevelUnlocked = new List<GameObject>();

		void Start()
		{
			Refresh();
		}

		void Update()
		{
			Refresh();
		}

		private void Refresh()
		{
			bool locked = MadLevelProfile.IsLocked(name);
			showWhenLevelUnlocked.ForEach(go => go.SetActive(!locked));
		}

		// Host-facing tap. A phone's tap raises onTap only (onMouseUp is the editor's mouse); then an unlocked icon loads its level.
		public void OnClick()
		{
			MadPanel panel = FindObjectOfType<MadPanel>();
			if (panel != null && panel.ignoreInput)
			{
				return;
			}
			if (onTap != null)
			{
				onTap(this);
			}
			if (!MadLevelProfile.IsLocked(name))
			{
				MadLevel.LoadLevelByName(name);
			}
		}
	}

	public class MadLevelLayout : MonoBehaviour
	{
		public static MadLevelLayout current
		{
			get { return FindObjectOfType<MadLevelLayout>(); }
		}

		public List<MadLevelIcon> GetAllIcons()
		{
			return new List<MadLevelIcon>(GetComponentsInChildren<MadLevelIcon>());
		}
	}

	public class MadLevelGridLayout : MadLevelLayout
	{
		public bool dirty;

		public void LookAtLevel(string levelName)
		{
			// Plain: no camera to move; icons refresh their lock state every frame.
		}
	}
}
