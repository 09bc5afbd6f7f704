/*
 * Serializable pair of start and end indices for one tier.
 */
using UnityEngine;

[System.Serializable]
public class SectorTier {
	
	public int startIdx;
	public int endIdx;
}
