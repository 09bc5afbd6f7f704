/*
 * While the PlayerPrefs key GAME_SCREEN_FIRST_RUN is absent, this listener drives the area-select
 * tutorial. It reacts to booster, play, upgrade and scene-load events by removing the current hint
 * from the "tutorial" pool, limiting which colliders are active through InGameTutorialAdapter, and
 * showing popups. One `spawn` field holds the latest hint, and most handlers despawn that same
 * transform. Event subscriptions are added in OnEnable and removed in OnDisable. Update polls the
 * level-select drag, and the first time the drag stops at index 1, LoadUpgradePopup runs and
 * clears isInAreaSelect, so polling ends.
 */
using UnityEngine;
using System.Collections;
using MadLevelManager;

public class InGameTutorialListener : MonoBehaviour 
{
	/// <summary>
	/// Only one hint is tracked: SpawnObject overwrites it, and the handlers despawn whatever it
	/// holds at that moment.
	/// </summary>
	private Transform spawn;

	private PowerupListener powerup;

	/// <summary>
	/// Set by LoadUpgradePopup so that the drag check can fire it only once per instance.
	/// </summary>
	private bool isDoneDragging = false;

	private MadLevelIcon[] icon;
	/// <summary>
	/// Looked up in OnLoaded when "AreaSelect" loads; OnLoaded and CoMadlevel call MadLevelEnabled
	/// on it.
	/// </summary>
	public MadLevelAdapter madAdapter;
	private MadDragStopDraggable draggable;
	private MadPanel panel;

	private void OnEnable()
	{
		BoosterGroupDisplay.OnItemSelected += OnBoosterSelect;
		PowerupListener.OnPlay += OnPLay;
		WindowAdapter.upgrade += UpgradeMode;
		UpgradeGroupDisplay.OnUpgradeItem += OnUpgradeItem;
		SceneLoader.OnLoaded += OnLoaded;
	}

	private void OnDisable()
	{
		BoosterGroupDisplay.OnItemSelected -= OnBoosterSelect;
		PowerupListener.OnPlay -= OnPLay;
		WindowAdapter.upgrade -= UpgradeMode;
		UpgradeGroupDisplay.OnUpgradeItem -= OnUpgradeItem;
		SceneLoader.OnLoaded -= OnLoaded;
	}
	
	public void Start()
	{
		GetAllIcon();
		
	}
	
	public void Update () 
	{	
		// Tutorial polling runs only before the first-run key exists and while the adapter reports
		// area select.
		if(!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
		{
			if(!InGameTutorialAdapter.Instance.isInAreaSelect) return;
			IsDragging();
		}
	}

	public void SpawnObject(string item, Vector3 position)
	{
		// The hint is parented under the tutorial adapter's object with unit scale, so it takes
		// its size from that parent.
		spawn = PathologicalGames.PoolManager.Pools["tutorial"].Spawn(item);
		spawn.transform.parent = InGameTutorialAdapter.Instance.gameObject.transform;
		spawn.localScale = Vector3.one;
	}

	public void GetAllIcon()
	{
		// Both mouse-up and tap are hooked, so either input despawns the hint; this runs only from
		// Start, so icons created later are not hooked.
		foreach(MadLevelIcon icon in MadLevelLayout.current.GetAllIcons())
		{
			icon.onMouseUp += (sprite) => OnIconClicked((MadLevelIcon)sprite);
			icon.onTap += (sprite) => OnIconClicked((MadLevelIcon)sprite);

			Debug.Log("icon : " + icon.name);
		}
	}

	private void OnIconClicked(MadLevelIcon icon)
	{
		if(!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
		{
			PathologicalGames.PoolManager.Pools["tutorial"].Despawn(spawn);
		}
	}

	public void OnBoosterSelect(string booster)
	{
		// Only "Booster00" advances the tutorial: its hint goes, every collider but "Play" is
		// disabled, and the "arrow-play" hint is spawned.
		if(booster == "Booster00")
		{
			PathologicalGames.PoolManager.Pools["tutorial"].Despawn(spawn);
			InGameTutorialAdapter.Instance.EnableAllColliders(false, string.Empty);
			InGameTutorialAdapter.Instance.EnableCollider(true, "Play");
			SpawnObject("arrow-play", Vector3.zero);
		}
	} 

	public void OnPLay()
	{
		PathologicalGames.PoolManager.Pools["tutorial"].Despawn(spawn);
	}

	public void UpgradeMode()
	{
		// Entering upgrade mode leaves only the collider named "button-1" active.
		PathologicalGames.PoolManager.Pools["tutorial"].Despawn(spawn);
		InGameTutorialAdapter.Instance.EnableAllColliders(false, string.Empty);
		InGameTutorialAdapter.Instance.EnableCollider(true, "button-1");
	}

	public void OnUpgradeItem(string item)
	{
		// "showpopup" locks input to "button-1" and calls LoadPopup with 0; "hidepopup" re-enables
		// all colliders and calls LoadPopup with 0.15.
		if(item == "showpopup")
		{
			Debug.Log("showpopup");
			PathologicalGames.PoolManager.Pools["tutorial"].Despawn(spawn);
			InGameTutorialAdapter.Instance.EnableAllColliders(false, string.Empty);
			InGameTutorialAdapter.Instance.EnableCollider(true, "button-1");
			InGameTutorialAdapter.Instance.LoadPopup(0, "Tutorial");
		}
		else if(item == "hidepopup")
		{
			Debug.Log("hidepopup");
			InGameTutorialAdapter.Instance.EnableAllColliders(true, string.Empty);
			InGameTutorialAdapter.Instance.LoadPopup(0.15f, "Tutorial");
		}
	}

	public void OnLoaded(string name)
	{
		if(!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
		{
			// madAdapter is refreshed only when "AreaSelect" loads; for other scenes the earlier
			// reference is used.
			if(name == "AreaSelect")
			{
				madAdapter = FindObjectOfType<MadLevelAdapter>();
			}

			// A count of 0 shows the greeting and 2 shows "Tutorial", and both lock the level map
			// (no drag, input ignored); any other count shows "Tutorial" without locking.
			if(InGameTutorialAdapter.Instance.count == 0)
			{
				InGameTutorialAdapter.Instance.LoadPopup(0, "Hello \n fANNEatics!");
				madAdapter.MadLevelEnabled(false, true);
			}
			else if(InGameTutorialAdapter.Instance.count == 2)
			{
				InGameTutorialAdapter.Instance.LoadPopup(0, "Tutorial");
				madAdapter.MadLevelEnabled(false, true);
			}
			else
			{
				InGameTutorialAdapter.Instance.LoadPopup(0, "Tutorial");
			}
		}
	}

	public void IsDragging()
	{
		// Any exception, such as a null draggable before the level-select objects exist, is
		// swallowed so Update can retry on the next frame.
		try
		{
			// Lookups are cached once found, so the scene search runs only until it succeeds.
			if(draggable == null)
			{
				draggable = FindObjectOfType<MadDragStopDraggable>();
			}

			if(panel == null)
			{
				panel = FindObjectOfType<MadPanel>();
			}

			if(draggable.enabled && draggable.dragStopCurrentIndex == 1 && !isDoneDragging)
			{
				LoadUpgradePopup();
			}
		}
		catch {}
	}

	public void LoadUpgradePopup()
	{
		InGameTutorialAdapter.Instance.LoadPopup(0.2f, "Tutorial");
		// The level map is locked after the same 0.2 seconds that is passed to LoadPopup.
		StartCoroutine(CoMadlevel(0.2f));
		PathologicalGames.PoolManager.Pools["tutorial"].Despawn(spawn);
		isDoneDragging = true;
		// Clearing this makes Update return early, so dragging is no longer polled.
		InGameTutorialAdapter.Instance.isInAreaSelect = false;
	}
	
	private IEnumerator CoMadlevel(float delay)
    {
        yield return new WaitForSeconds(delay);
         madAdapter.MadLevelEnabled(false, true);
    }
}
