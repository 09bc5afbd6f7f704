using UnityEngine;

/// <summary>
/// A named sector split into tiers.
/// </summary>
[System.Serializable]
public class SectorSetup {

	public string name;
	public SectorTier[] tiers;
}
