// Stand-in for PoolManager (PathologicalGames), the asset-store object pool: not PoolManager.
// A SpawnPool in the scene registers itself by name; Spawn reuses a despawned instance of the named
// prefab or makes one, and activates it; Despawn deactivates it for reuse.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs = new List<Transform>();
        readonly List<(string prefab, Transform instance)> spawned = new List<(string, Transform)>();
        readonly List<(string prefab, Transform instance)> despawned = new List<(string, Transform)>();

        void Awake() => PoolManager.Pools[poolName] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            despawned.RemoveAll(d => !d.instance);
            int i = despawned.FindIndex(d => d.prefab == prefabName);
            Transform inst;
            if (i >= 0)
            {
                inst = despawned[i].instance;
                despawned.RemoveAt(i);
                spawned.Add((prefabName, inst));
                inst.gameObject.SetActive(true);
                return inst;
            }
            // Prefabs are found by name in a plain list, with none of the library's per-prefab
            // pool options such as preloading, instance limits or culling of despawned instances.
            Transform prefab = prefabs.FirstOrDefault(p => p.name == prefabName);
            if (prefab == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName); return null; }
            spawned.Add((prefabName, null));
            inst = Instantiate(prefab, transform);
            spawned[spawned.Count - 1] = (prefabName, inst);
            inst.name = prefabName + "(Clone)";
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            int i = spawned.FindIndex(s => s.instance == instance);
            if (i < 0) { Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool"); return; }
            despawned.Add(spawned[i]);
            spawned.RemoveAt(i);
            instance.gameObject.SetActive(false);
        }
    }
}
