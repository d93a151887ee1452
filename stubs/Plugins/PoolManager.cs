// Working replacement for the PathologicalGames pool manager: pools register under their name when
// they wake; Spawn reuses a despawned instance of the prefab or makes a new one; Despawn takes back
// what the pool spawned.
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
        /// <summary>The instances out of the pool now, in the order they were spawned.</summary>
        public readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot);

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = despawned.FirstOrDefault(t => t && prefabOf[t] == prefab);
            if (instance != null)
            {
                despawned.Remove(instance);
                spawned.Add(instance);
                instance.SetParent(transform, false);
                instance.position = pos;
                instance.rotation = rot;
                instance.gameObject.SetActive(true);
                return instance;
            }
            instance = Instantiate(prefab, pos, rot, transform);
            prefabOf[instance] = prefab;
            spawned.Add(instance);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
            {
                Debug.Log("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
        }

        public void DespawnAll()
        {
            foreach (var instance in spawned.ToList()) Despawn(instance);
        }
    }
}
