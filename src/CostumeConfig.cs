using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Costume catalogue. Only the "Costume" group exists; any other id returns null.
/// </summary>
public class CostumeConfig : ScriptableObject
{
	public List<CostumeItemConfig> costume;

	public List<CostumeItemConfig> GetItemConfigsOfGroup(string groupId)
	{
		return groupId == "Costume" ? costume : null;
	}
}
