/*
 * Asset holding booster and multiplier item lists; the group id "Booster" or "Multiplier" picks
 * one, and any other id returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoosterConfig : ScriptableObject {
	
	public List<BoosterItemConfig> booster;
	
	public List<BoosterItemConfig> multiplier;
	
	public List<BoosterItemConfig> GetItemConfigsOfGroup(string groupId ) {
		switch (groupId) {
		case "Booster":
			return booster;
		case "Multiplier":
			return multiplier;
		default:
			break;
		}

		return null; 

	}
	
}
