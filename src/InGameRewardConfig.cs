/*
 * Holds a list of in-game rewards, each an id, an amount and a weight, and picks one at random in
 * proportion to its weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InGameRewardConfig : ScriptableObject
{
	public List<InGameRewardEntryData> rewards;

	//Possible prob to get 
	public InGameRewardEntryData GetReward()
	{
		Dictionary<InGameRewardEntryData, int> spawnRate = new Dictionary<InGameRewardEntryData, int>();

		for(int i=0; i<rewards.Count; i++)
		{
			// Each entry is a dictionary key, so listing the same entry object twice makes Add
			// throw.
			spawnRate.Add(rewards[i],rewards[i].weight);
		}

		return WeightedRandomizer.From(spawnRate).TakeOne();
	}
}

[Serializable]
public class InGameRewardEntryData
{
	public string id;
	public int amount;
	public int weight;

}
