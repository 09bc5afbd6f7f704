// Stand-in for PathologicalGames PoolManager (object pooling package): named pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		/// <summary>
		/// A plain dictionary here; PoolManager's own Pools is a dictionary class with extra
		/// members such as Create.
		/// </summary>
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		private readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		private readonly HashSet<Transform> spawned = new HashSet<Transform>();
		private readonly List<Transform> despawned = new List<Transform>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
			{
				poolName = gameObject.name;
			}
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		// Host-facing: a prefab the host took out of the scene with Engine.AsPrefab, spawned by its name.
		public void AddPrefab(Transform prefab)
		{
			// Registers the prefab only; this stub has none of the preload, limit or cull settings
			// that PoolManager's prefab pools have.
			prefabs[prefab.name] = prefab;
		}

		public Transform Spawn(string prefabName)
		{
			return Spawn(Prefab(prefabName), transform);
		}

		public Transform Spawn(string prefabName, Transform parent)
		{
			return Spawn(Prefab(prefabName), parent);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return Spawn(Prefab(prefabName), transform, pos, rot);
		}

		public Transform Spawn(Transform prefab)
		{
			if (!prefabs.ContainsKey(prefab.name))
			{
				AddPrefab(prefab);
			}
			return Spawn(prefab, transform);
		}

		private Transform Prefab(string prefabName)
		{
			Transform prefab;
			if (!prefabs.TryGetValue(prefabName, out prefab))
			{
				throw new KeyNotFoundException("SpawnPool " + poolName + " has no prefab " + prefabName);
			}
			return prefab;
		}

		// Reuses a despawned instance of the prefab, else clones the prefab; then parents, activates and sends OnSpawned.
		private Transform Spawn(Transform prefab, Transform parent, Vector3? pos = null, Quaternion? rot = null)
		{
			despawned.RemoveAll(t => t == null);
			Transform inst = despawned.Find(t => prefabOf[t] == prefab);
			if (inst != null)
			{
				despawned.Remove(inst);
			}
			else
			{
				// Named "<prefab>(Clone)" like Unity's clones: MadLevelAdapter strips that suffix to match popup names.
				inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
				prefabOf[inst] = prefab;
			}
			spawned.Add(inst);
			inst.parent = parent;
			if (pos.HasValue)
			{
				inst.position = pos.Value;
				inst.rotation = rot.Value;
			}
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
			{
				return;
			}
			instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			despawned.Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return spawned.Contains(instance);
		}
	}
}
