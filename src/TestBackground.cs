/*
 * Builds stacked backgrounds from pooled prefabs and replaces them as they are despawned. Start
 * spawns the initial count of each prefab type in a vertical column at that type's start height,
 * step and depth, and records the topmost instance per type. DespawnBG spawns a new instance one
 * step above that top instance, unless the type is capped, then returns the old one to the pool or
 * destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class TestBackground : MonoBehaviour {

    public BGData[] allBGData;

    Dictionary<string, GameObject> topBGsOfType;

    public SpawnPool bgPool;

    string currentEnvironment;
    BGData dataToUse;

    // Use this for initialization
    void Start() {
        currentEnvironment = MadLevelManager.MadLevel.arguments;

        if (string.IsNullOrEmpty(currentEnvironment)) {
            // you're at the main menu, just spawn in the city
            currentEnvironment = "City";
        }

        // The loop leaves dataToUse set to the last entry of allBGData.
        foreach (BGData b in allBGData) {
            dataToUse = b;
        }

        topBGsOfType = new Dictionary<string, GameObject>();

        // Counts restart at zero each start, sized to the prefab list; every per-type array here
        // is indexed in step with bgPrefabNames.
        dataToUse.currentCount = new int[dataToUse.bgPrefabNames.Length];

        for (int i = 0; i < dataToUse.bgPrefabNames.Length; i ++) {
            string bgTypeName = dataToUse.bgPrefabNames[i];
            for (int j = 0; j < dataToUse.initialSpawnCount[i]; j++) {
                string nameToSpawn = bgTypeName;
                // The first instance of a type whose name contains BG uses the base background
                // prefab instead.
                if (j == 0 && bgTypeName.Contains("BG")) {
                    nameToSpawn = dataToUse.baseBgName;
                }

                Transform spawn = bgPool.Spawn(nameToSpawn);

                // With a start of 0 and a step of 20, three instances sit at y 0, 20 and 40.
                spawn.position = new Vector3(0, dataToUse.initialLocations[i] +  (j * dataToUse.yIncrements[i]), dataToUse.zDepths[i]);

                dataToUse.currentCount[i]++;

                // Keyed by type name even when the base prefab was spawned, so the last instance
                // spawned is the top one.
                if (topBGsOfType.ContainsKey(bgTypeName)) {
                    topBGsOfType[bgTypeName] = spawn.gameObject;
                }
                else {
                    topBGsOfType.Add(bgTypeName, spawn.gameObject);
                }

                if (j == 0) {
                    spawn.gameObject.GetComponent<Background>().shouldDebug = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter (Collider other) {

    }

    public void DespawnBG(Background bg) {
        for (int i = 0; i < dataToUse.bgPrefabNames.Length; i ++) {
            // Matching is by substring of the instance name, so every prefab name found inside it
            // gets a replacement.
            if (bg.name.Contains(dataToUse.bgPrefabNames[i])) {
                // A negative max count means no limit; a type at its cap gets no replacement.
                if (dataToUse.maxCount[i] >= 0 && dataToUse.currentCount[i] >= dataToUse.maxCount[i]) {
                    continue;
                }

                Transform currentBG = topBGsOfType[dataToUse.bgPrefabNames[i]].transform;

                Transform t = bgPool.Spawn(dataToUse.bgPrefabNames[i]);
                t.position = new Vector3(0, currentBG.position.y + dataToUse.yIncrements[i], dataToUse.zDepths[i]);

                topBGsOfType[dataToUse.bgPrefabNames[i]] = t.gameObject;
            }
        }

        if (bgPool.IsSpawned(bg.transform)) {
            bgPool.Despawn(bg.transform);
        }
        else {
            Destroy(bg.gameObject);
        }
    }
}
