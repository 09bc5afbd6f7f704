/*
 * Asset data listing, for each area, its name, points needed, where to earn them, and price.
 */
using UnityEngine;

public class AreaConfig : ScriptableObject {

	[System.Serializable]

	public class Area{ 
		public string areaToReachPoint;
		public string areaName;
		public string pointsToReach;
		public int price;
	}
		
	public Area[] area;

}
