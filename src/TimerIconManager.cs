/*
 * Keeps a row of pooled timer icons, one per type, placed left to right from manGrid at a spacing
 * of offset. Adding a type that is already shown removes the old icon first. UpdateTimer fills the
 * matching icon and removes it once the percentage reaches 1, and the icons after it shift left.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerIconManager : MonoBehaviour
{
	public List<TimerIcon> activeIcons;
	public UIGrid iconGrid;
	public PathologicalGames.SpawnPool iconPool;
	public GameObject timerIconPrefab;
	public Transform manGrid;
	public float offset;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void AddIcon(TimerIcon.TimerIconType iType)
	{
		TimerIcon existing = null;

		// If the list somehow holds two icons of one type, the later one is the one removed.
		for(int i = 0; i < activeIcons.Count; i++)
		{
			if(activeIcons[i].iconType == iType)
			{
				existing = activeIcons[i];
			}
		}

		if(existing != null)
		{
			RemoveIcon(existing);
		}

		Transform spawned = iconPool.Spawn("TimerIcon");
		TimerIcon timerIcon = spawned.GetComponent<TimerIcon>();
		timerIcon.SetIconType(iType);
		activeIcons.Add(timerIcon);

		spawned.transform.parent = manGrid;
		spawned.localScale = new Vector3(1f, 1f, 1f);
		// The position comes from the list count: with offset 0.5 and two icons already shown, the
		// third goes at manGrid x + 1.0.
		spawned.transform.position = new Vector3(manGrid.position.x + offset * (activeIcons.Count - 1), manGrid.position.y, manGrid.position.z);
	}

	public void RemoveIcon(TimerIcon deadIcon)
	{
		if(deadIcon == null)
		{
			Debug.Log("nothing to remove");
			return;
		}

		int deadIndex = activeIcons.IndexOf(deadIcon);

		// Later icons move left by offset to close the gap before the dead icon leaves the list.
		for(int i = deadIndex + 1; i < activeIcons.Count; i++)
		{
			Vector3 pos = activeIcons[i].transform.position;
			activeIcons[i].transform.position = new Vector3(pos.x - offset, pos.y, pos.z);
		}

		activeIcons.Remove(deadIcon);
		deadIcon.Reset();
		iconPool.Despawn(deadIcon.transform);
	}

	public void UpdateTimer(TimerIcon.TimerIconType iType, float percentage)
	{
		TimerIcon finished = null;

		foreach(TimerIcon t in activeIcons)
		{
			if(iType == t.iconType)
			{
				t.UpdateCoverFill(percentage);

				if(percentage >= 1f)
				{
					finished = t;
				}
			}
		}

		if(finished != null)
		{
			RemoveIcon(finished);
		}
	}
}
