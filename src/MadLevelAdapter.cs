/*
 * Locks the level-select map while popups are open. RegisterPopup events add and remove popup
 * names in a list. When the first name arrives, dragging stops and input is ignored; when the list
 * empties, both are restored. Both steps happen only once the first-run key is set.
 */
using UnityEngine;
using MadLevelManager;
using System.Collections.Generic;

public class MadLevelAdapter : MonoBehaviour {

	[SerializeField]
	public MadPanel panel;
	
	[SerializeField]
	public MadDragStopDraggable madDrag;

	private string _popup;

	private List<string> registeredPopup = new List<string>();
	
	private void OnEnable()
	{
		RegisterPopup.Register += OnPopupRegister;
		RegisterPopup.Unregister += OnPopupUnregister;
	}
	
	private void OnDisable()
	{
		RegisterPopup.Register -= OnPopupRegister;
		RegisterPopup.Unregister -= OnPopupUnregister;
	}

	public void MadLevelEnabled(bool isDraggable, bool ignoreInput)
	{
		// A missing panel or drag component is logged instead of thrown.
		try
		{
			
			if(madDrag == null)
			{
				madDrag = FindObjectOfType<MadDragStopDraggable>();
			}
			
			if(panel == null)
			{
				panel = FindObjectOfType<MadPanel>();
			}
			
			panel.ignoreInput = ignoreInput;
			madDrag.enabled = isDraggable;
		}
		catch 
		{
			Debug.Log("MadLevelManager Error");
		}
	}
	
	private void OnPopupRegister(string popup)
	{
		// Cuts "Clone" and the character before it, so "Shop(Clone)" becomes "Shop" and a spawned
		// copy shares the original's entry.
		int idx = popup.IndexOf("Clone");
		if(idx >= 0)
		{
			popup = popup.Substring(0, idx - 1);
		}
		
		registeredPopup.Add(popup);
		
		// Only the first open popup triggers the lock; later ones just add entries.
		if(registeredPopup.Count == 1 && PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
		{
			MadLevelEnabled(false, true);
		}
	}
	
	private void OnPopupUnregister(string popup)
	{
		int idx = popup.IndexOf("Clone");
		
		if(idx >= 0)
		{
			popup = popup.Substring(0, idx - 1);
		}
		
		// Only one matching entry is removed, so a name registered twice needs two unregisters
		// before the map unlocks.
		int i = registeredPopup.IndexOf(popup);
		
		if(i >= 0)
		{
			registeredPopup.RemoveAt(i);
		
			for(int x = 0 ; x < registeredPopup.Count ; x++)
			{
				Debug.Log(registeredPopup[x]);
			}
		}

		
		
		if(registeredPopup.Count == 0 || registeredPopup == null)
		{
			if(PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
			{
				MadLevelEnabled(true, false);
			}
		}
		
	}

	private void Test()
	{
		MadLevelEnabled(true, false);
	}
}
