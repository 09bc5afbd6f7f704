/*
 * Builds and recycles stacked background layers for the current environment. Start reads the level
 * argument, with empty or "Default" becoming "City", and instantiates that environment's SpawnPool
 * prefab from Resources under bgPoolParent. It then picks the BGData entry with the matching name
 * and spawns each layer's initial pieces, stacked upward by its y increment. topBGsOfType keeps
 * the highest spawned piece per layer, so DespawnBG can stack each replacement on top of it when a
 * Background piece reports that the camera has passed it.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// The arrays are parallel: index i in each describes bgPrefabNames[i], so every array must be at
/// least as long as bgPrefabNames.
/// </summary>
[System.Serializable]
public class BGData
{
    public string name;
    public string baseBgName;
    public string[] bgPrefabNames;
    public float[] initialLocations;
    public int[] initialSpawnCount;
    public float[] zDepths;
    public float[] yIncrements;
    /// <summary>
    /// A negative value means no cap for that layer in DespawnBG.
    /// </summary>
    public int[] maxCount;
    /// <summary>
    /// Sized and filled in Start and incremented only by the initial spawns there, so DespawnBG
    /// compares maxCount against the initial spawn count.
    /// </summary>
    [HideInInspector]
    public int[] currentCount;
}

public class BackgroundDespawner : MonoBehaviour
{
    public BGData[] allBGData;
    Dictionary<string, GameObject> topBGsOfType;
    public SpawnPool bgPool;
    string currentEnvironment;
    BGData dataToUse;
    public Transform bgPoolParent;

    public bool shouldShowPromo;

    void Start()
    {

        currentEnvironment = MadLevelManager.MadLevel.arguments;
        if(string.IsNullOrEmpty(currentEnvironment) || currentEnvironment == "Default")
        {
            currentEnvironment = "City";
        }

        GameObject envPool = Resources.Load("Background/" + currentEnvironment + "BGPool") as GameObject;
        GameObject envBG = GameObject.Instantiate(envPool);
        envBG.transform.parent = bgPoolParent;
        envBG.transform.localPosition = Vector3.zero;
        envBG.transform.localScale = Vector3.one;


        bgPool = envBG.GetComponent<SpawnPool>();
        
        // If several entries share the name, the last one wins; if none matches, dataToUse stays
        // null.
        foreach(BGData bg in allBGData)
        {
            if(bg.name == currentEnvironment)
            {
                dataToUse = bg;
            }
        }

        topBGsOfType = new Dictionary<string, GameObject>();

        dataToUse.currentCount = new int[dataToUse.bgPrefabNames.Length];

        for (int i = 0; i < dataToUse.bgPrefabNames.Length; i++)
        {
            string bgName = dataToUse.bgPrefabNames[i];
            for (int j = 0; j < dataToUse.initialSpawnCount[i]; j++)
            {
                string nameToUse = bgName;
                // The first piece of a layer whose name contains "BG" is spawned from baseBgName
                // instead, but it is still tracked under bgName.
                if (j == 0 && bgName.Contains("BG"))
                {
                    nameToUse = dataToUse.baseBgName;
                }
                Transform spawnedBG = bgPool.Spawn(nameToUse);
                // Example: initialLocations 0 and yIncrements 10 with three pieces puts them at y
                // 0, 10 and 20, at that layer's z depth.
                spawnedBG.position = new Vector3(0, dataToUse.initialLocations[i] + j * dataToUse.yIncrements[i], dataToUse.zDepths[i]);
                spawnedBG.gameObject.GetComponent<Background>().bd = this;


                dataToUse.currentCount[i]++;

                // After the inner loop, the entry holds the last and highest piece of the layer.
                if (topBGsOfType.ContainsKey(bgName))
                {
                    topBGsOfType[bgName] = spawnedBG.gameObject;

                }
                else
                {
                    topBGsOfType.Add(bgName, spawnedBG.gameObject);
                }
                if (j == 0)
                {
                    spawnedBG.gameObject.GetComponent<Background>().shouldDebug = true;
                }
            }
        }
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {


    }

    /// <summary>
    /// For each prefab name found in the piece's name, spawns a replacement one yIncrement above
    /// the current top, then recycles the piece. A type at its cap gets no replacement.
    /// </summary>
    public void DespawnBG(Background bg)
    {
        for (int i = 0; i < dataToUse.bgPrefabNames.Length; i++)
        {
            string bgName = dataToUse.bgPrefabNames[i];
            // Matching is by substring of the piece's GameObject name, so a name containing
            // several prefab names gets a replacement for each of them.
            if (bg.name.Contains(dataToUse.bgPrefabNames[i]))
            {
                if (dataToUse.maxCount[i] >= 0)
                {
                    if (dataToUse.currentCount[i] >= dataToUse.maxCount[i])
                    {
                        continue;
                    }
                }
                Transform topBG = topBGsOfType[dataToUse.bgPrefabNames[i]].transform;
                Transform spawnedBG = bgPool.Spawn(dataToUse.bgPrefabNames[i]);
                // The replacement goes one increment above the current top; a top at y 20 with
                // increment 10 gives y 30.
                spawnedBG.position = new Vector3(0, topBG.position.y + dataToUse.yIncrements[i], dataToUse.zDepths[i]);
                spawnedBG.gameObject.GetComponent<Background>().bd = this;
                // After shouldShowPromo is set, only the first replacement whose name contains
                // "FG" plays a random promo, and then the flag is cleared.
                if (shouldShowPromo)
                {
                    if (spawnedBG.name.Contains("FG"))
                    {
                        spawnedBG.GetComponent<Background>().ShowPromo(-1);
                        shouldShowPromo = false;
                    }
                }
                topBGsOfType[dataToUse.bgPrefabNames[i]] = spawnedBG.gameObject;
            }
        }
        // A piece that did not come from bgPool is destroyed instead of despawned.
        if (bgPool.IsSpawned(bg.transform))
        {
            bg.Reset();
            bgPool.Despawn(bg.transform);
        }
        else
        {
            Destroy(bg.gameObject);
        }
    }
}
