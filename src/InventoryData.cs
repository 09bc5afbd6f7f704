/*
 * Keeps the player's inventory as groups of unlocked item ids, with equipped entries stored as
 * indices into that list. The data is cached in a static list and stored as JSON in PlayerPrefs
 * under inventory_groups. The cache loads on first access and falls back to InitDefault when
 * nothing is stored. Import overwrites the stored JSON and clears the cache so the next access
 * reparses it. Unlock, Used and UnEquipWithGroup change only the cache until Save writes it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Subscription.Serialization.JsonFx;

[Serializable]
public class InventoryGroupHolder
{
	/// <summary>
	/// Wrapper so the JSON is one object with the group list under g.
	/// </summary>
	[JsonName("g")]
	public List<InventoryGroupData> groups;
}

[Serializable]
public class InventoryGroupData
{
	[JsonName("g")]
	public string groupId;
	[JsonName("b")]
	public List<string> unlock;
	/// <summary>
	/// Indices into unlock, not ids; for unlock [A, B] and used [1], GetEquippedAt(0) returns B and
	/// IsEquipped(B) is true.
	/// </summary>
	[JsonName("e")]
	public List<int> used;
	[JsonName("s")]
	public List<bool> show;

	[JsonIgnore]
	public string GroupId{
		get{
			return groupId;
		}
		set{
			groupId = value;
		}
	}

	[JsonIgnore]
	public List<string> Unlock{
		get{
			return unlock;
		}
		set{
			unlock = value;
		}
	}

	[JsonIgnore]
	public List<int> Used{
		get{
			return used;
		}
		set{
			used = value;
		}
	}

	[JsonIgnore]
	public List<bool> Show{
		get{
			return show;
		}
		set{
			show = value;
		}
	}

	[JsonIgnore]
	public bool Contains(string itemId){
		foreach(var item in unlock){
			if(item == itemId){
				return true;
			}
		}
		return false;
	}

	public string GetEquippedAt(int index){
		return unlock [used [index]];
	}

	/// <summary>
	/// An item that is not unlocked gives IndexOf -1, so it counts as equipped only if -1 was
	/// stored in used.
	/// </summary>
	public bool IsEquipped(string itemId){
		return used.Contains (unlock.IndexOf (itemId));
	}

	public List<string> AllEquipped{
		get{
			List<string> allEquippedItems = new List<string> ();
			foreach (var index in used) {
				allEquippedItems.Add (unlock [index]);
			}
			return allEquippedItems;
		}
	}
}

[Serializable]
public class InventoryData
{
	[JsonIgnore]
	public static List<string> equippedList;
	[JsonIgnore]
	public static List<InventoryGroupData> inventoryGroups = null;

	[JsonName("i")]
	public static List<InventoryGroupData> InventoryGroups{
		get{
			if (inventoryGroups == null) {
				string user_data_json_inventory = PlayerPrefs.GetString ("inventory_groups", "[]");

				// An empty array string means nothing has been saved yet, so defaults are created
				// and written.
				if(user_data_json_inventory == "[]"){
					InitDefault();
				}
				else
				{
					inventoryGroups = new List<InventoryGroupData> ();
					InventoryGroupHolder holder = JsonReader.Deserialize<InventoryGroupHolder> (user_data_json_inventory);
					inventoryGroups.AddRange (holder.groups);
				}
			}
			return inventoryGroups;
		}
		set{
			inventoryGroups = value;
		}
	}

	public static string Export(){
		var list = InventoryGroups; // make sure it is initialized before getting the playerPrefs string
		// This reads the stored string rather than serialising the cache, so changes made since
		// the last Save are left out.
		return PlayerPrefs.GetString ("inventory_groups", string.Empty);
	}

	public static void Import(string json){
		PlayerPrefs.SetString ("inventory_groups", json);
		// Cleared so the next access parses the new JSON.
		InventoryGroups = null;
	}

	public static void InitDefault ()
	{
		// The list is assigned before Save, so Save's read of InventoryGroups finds it non-null
		// instead of loading again.
		inventoryGroups = new List<InventoryGroupData> ();
		InventoryGroupData defaultUpgrades = new InventoryGroupData {
			groupId = "UpgradeItem",
			unlock = new List<string>{"Default"}, // Default is the item id
			used = new List<int>{0},
			show = new List<bool>{true}
		};

		InventoryGroupData costumes = new InventoryGroupData {
			groupId = "CostumeItem",
			unlock = new List<string>{"Default"}, // Default is the item id
			used = new List<int>{0},
			show = new List<bool>{true}
		};

		inventoryGroups.AddRange (new InventoryGroupData[] {
			defaultUpgrades,
			costumes
		});
		Save ();
	}

	/// <summary>
	/// Group lookups use List.Find, which returns null when no group has the id, so these calls
	/// then throw NullReferenceException.
	/// </summary>
	public static string GetEquipped (string groupId)
	{
		return InventoryGroups.Find (x => x.GroupId == groupId).GetEquippedAt (0);
	}

	public static bool IsBought (string itemId, string groupId = "Default")
	{
		return InventoryGroups.Find (x => x.GroupId == groupId).Contains (itemId);
	}

	public static bool IsEquipped (string itemId, string groupId = "Default")
	{
		return InventoryGroups.Find (x => x.GroupId == groupId).IsEquipped (itemId);
	}

	/// <summary>
	/// True when the Mech group has more than one equipped entry.
	/// </summary>
	public static bool HasSpecialEquipped ()
	{
		return InventoryGroups.Find (x => x.GroupId == "Mech").AllEquipped.Count > 1;
	}

	public static bool IsSpecialEquipped(string weaponId){
		return InventoryGroups.Find (x => x.GroupId == "Mech").IsEquipped (weaponId);
	}

	public List<string> GetAllEquipped (string groupId)
	{
		return InventoryGroups.Find (x => x.GroupId == groupId).AllEquipped;
	}

	public static bool Save ()
	{
		InventoryGroupHolder holder = new InventoryGroupHolder {
			groups = InventoryGroups
		};
		string json = JsonWriter.Serialize (holder);
		PlayerPrefs.SetString ("inventory_groups", json);
		return true;
	}

	/// <summary>
	/// Returns false without adding when the id is already unlocked; a new id is appended but not
	/// saved.
	/// </summary>
	public static bool Unlock (string itemId, string groupId = "default")
	{
		var group = InventoryGroups.Find (x => x.GroupId == groupId);
		if (group.Contains (itemId)) {
			return false;
		}
		group.Unlock.Add (itemId);
		return true;
	}

	/// <summary>
	/// Returns the first group whose unlock list has the id, or null.
	/// </summary>
	public static InventoryGroupData GetGroup(string itemId){
		foreach(var group in InventoryGroups){
			Debug.Log (group.GroupId);
			if(group.Contains (itemId))
			{
				return group;
			}
		}
		return null;
	}

	public static void UnEquipWithGroup (string groupId = "default")
	{
		Debug.Log ("UnEquipWithGroup: " + groupId);
		var group = InventoryGroups.Find (x => x.GroupId == groupId);
		group.Used.Clear();
	}

	/// <summary>
	/// With unequipPrevious set, the group's equipped list is cleared first, so the item becomes
	/// the only equipped one; otherwise it is added alongside the others.
	/// </summary>
	public static void Used (string itemId, bool unequipPrevious ,string groupId = "default")
	{
		if(unequipPrevious){
			UnEquipWithGroup (groupId);
		}
		var group = InventoryGroups.Find (x => x.GroupId == groupId);
		group.Used.Add (group.Unlock.IndexOf (itemId));
	}

	/// <summary>
	/// Replaces every group with the defaults and stores them.
	/// </summary>
	public static void Reset(){
		InitDefault ();
		Save ();
	}
}
