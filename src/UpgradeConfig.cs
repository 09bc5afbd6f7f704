/*
 * Asset listing upgrade item configs. The group lookup recognizes only "UpgradeItem" and returns
 * null for any other id.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeConfig : ScriptableObject
{
	public List<UpgradeItemConfig> upgradeItem;

	public List<UpgradeItemConfig> GetItemConfigsOfGroup(string groupId)
	{
		if(groupId == "UpgradeItem")
			return this.upgradeItem;
		return null;
	}
}
