// Stand-in for the PathologicalGames PoolManager package: named SpawnPools that reuse despawned
// instances, send OnSpawned/OnDespawned, despawn on a timer and run created-pool callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        // Every live pool by its poolName.
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        private readonly Dictionary<string, Action<SpawnPool>> onCreated = new Dictionary<string, Action<SpawnPool>>();

        // A missing or destroyed pool throws, as a missing dictionary key does.
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (poolName == null || !pools.TryGetValue(poolName, out pool) || pool == null)
                    throw new KeyNotFoundException("PoolManager: no pool named '" + poolName + "' exists");
                return pool;
            }
        }

        // Runs each time a pool with this name is created from now on.
        public void AddOnCreatedDelegate(string poolName, Action<SpawnPool> createdDelegate)
        {
            Action<SpawnPool> existing;
            onCreated.TryGetValue(poolName, out existing);
            onCreated[poolName] = existing + createdDelegate;
        }

        // Unregisters the pool at once and destroys its GameObject (with its instances).
        public bool Destroy(string poolName)
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool))
            {
                Debug.LogWarning("PoolManager: cannot destroy pool '" + poolName + "', none exists");
                return false;
            }
            pools.Remove(poolName);
            if (pool != null)
                UnityEngine.Object.Destroy(pool.gameObject);
            return true;
        }

        public void DestroyAll()
        {
            List<SpawnPool> all = new List<SpawnPool>(pools.Values);
            pools.Clear();
            foreach (SpawnPool pool in all)
            {
                if (pool != null)
                    UnityEngine.Object.Destroy(pool.gameObject);
            }
        }

        internal void Add(SpawnPool pool)
        {
            SpawnPool existing;
            // The newest pool takes the name; a live one it displaces stays but is no longer listed.
            if (pools.TryGetValue(pool.poolName, out existing) && existing != null && !ReferenceEquals(existing, pool))
                Debug.LogWarning("PoolManager: a new pool named '" + pool.poolName + "' replaces the one on '" + existing.name + "'");
            pools[pool.poolName] = pool;

            Action<SpawnPool> created;
            if (!onCreated.TryGetValue(pool.poolName, out created) || created == null)
                return;
            foreach (Action<SpawnPool> callback in created.GetInvocationList())
            {
                // A callback whose component has been destroyed is dropped.
                UnityEngine.Object owner = callback.Target as UnityEngine.Object;
                if (!ReferenceEquals(owner, null) && owner == null)
                    onCreated[pool.poolName] -= callback;
                else
                    callback(pool);
            }
        }

        // Only removes the entry when it is still this pool (a same-named successor stays).
        internal void Remove(SpawnPool pool)
        {
            SpawnPool existing;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out existing) && ReferenceEquals(existing, pool))
                pools.Remove(pool.poolName);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        // Instances per prefab; made in Awake so an Instantiate'd pool never shares a prefab pool's lists.
        private Dictionary<Transform, PrefabPool> prefabPools;
        // Which prefab pool an instance belongs to, and how many times it has been spawned.
        private Dictionary<Transform, PrefabPool> owners;
        private Dictionary<Transform, int> spawnCounts;

        private class PrefabPool
        {
            public Transform Prefab;
            public int Created;
            public readonly List<Transform> Spawned = new List<Transform>();
            public readonly List<Transform> Despawned = new List<Transform>();
        }

        void Awake()
        {
            Init();
            if (string.IsNullOrEmpty(poolName))
                poolName = gameObject.name.Replace("(Clone)", "").Trim();
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        private void Init()
        {
            prefabPools = new Dictionary<Transform, PrefabPool>();
            owners = new Dictionary<Transform, PrefabPool>();
            spawnCounts = new Dictionary<Transform, int>();
        }

        // Reuses a despawned instance of the prefab, or makes a new one; it becomes a child of
        // this pool, is placed, activated and sent OnSpawned(pool).
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            // A destroyed pool has no transform to hold its instances, as in Unity.
            if (this == null)
                throw new MissingReferenceException("The object of type 'SpawnPool' has been destroyed but you are still trying to access it.");
            if (prefabPools == null)
                Init();

            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefab, out prefabPool))
            {
                prefabPool = new PrefabPool { Prefab = prefab };
                prefabPools[prefab] = prefabPool;
            }

            Transform inst = null;
            while (inst == null && prefabPool.Despawned.Count > 0)
            {
                // Instances destroyed by someone else are skipped.
                inst = prefabPool.Despawned[0];
                prefabPool.Despawned.RemoveAt(0);
            }
            if (inst == null)
            {
                inst = (Transform)Instantiate(prefab, pos, rot);
                prefabPool.Created++;
                inst.name = prefab.name + prefabPool.Created.ToString("000");
                owners[inst] = prefabPool;
            }

            inst.SetParent(transform, true);
            inst.position = pos;
            inst.rotation = rot;

            prefabPool.Spawned.Add(inst);
            int count;
            spawnCounts.TryGetValue(inst, out count);
            spawnCounts[inst] = count + 1;

            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab.transform, pos, rot);
        }

        // A spawned particle system is played and returned to the pool once it is no longer alive.
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            Transform inst = Spawn(prefab.transform, pos, rot);
            ParticleSystem emitter = inst.GetComponent<ParticleSystem>();
            emitter.Play();
            StartCoroutine(DespawnWhenDead(emitter, spawnCounts[inst]));
            return emitter;
        }

        // A spawned audio source is played; it stays spawned until despawned.
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            Transform inst = Spawn(prefab.transform, pos, rot);
            AudioSource source = inst.GetComponent<AudioSource>();
            source.Play();
            return source;
        }

        // At the prefab's own position and rotation.
        public AudioSource Spawn(AudioSource prefab)
        {
            return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
        }

        // Sends OnDespawned(pool), deactivates the instance and keeps it under the pool for reuse.
        public void Despawn(Transform instance)
        {
            if (instance == null)
                return;
            PrefabPool prefabPool;
            if (owners == null || !owners.TryGetValue(instance, out prefabPool))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": '" + instance.name + "' was not spawned by this pool");
                return;
            }
            // Already despawned: nothing to do.
            if (!prefabPool.Spawned.Remove(instance))
                return;
            prefabPool.Despawned.Add(instance);

            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.SetParent(transform, true);
            instance.gameObject.SetActive(false);
        }

        // Despawns after the given seconds, unless that spawn has already ended by then.
        public void Despawn(Transform instance, float seconds)
        {
            if (instance == null)
                return;
            if (seconds <= 0)
            {
                Despawn(instance);
                return;
            }
            int count;
            if (spawnCounts == null || !spawnCounts.TryGetValue(instance, out count))
            {
                Despawn(instance);
                return;
            }
            StartCoroutine(DespawnAfter(instance, seconds, count));
        }

        private bool StillSpawned(Transform instance, int spawnCount)
        {
            PrefabPool prefabPool;
            int count;
            return instance != null
                && owners.TryGetValue(instance, out prefabPool)
                && prefabPool.Spawned.Contains(instance)
                && spawnCounts.TryGetValue(instance, out count) && count == spawnCount;
        }

        private IEnumerator DespawnAfter(Transform instance, float seconds, int spawnCount)
        {
            yield return new WaitForSeconds(seconds);
            if (StillSpawned(instance, spawnCount))
                Despawn(instance);
        }

        private IEnumerator DespawnWhenDead(ParticleSystem emitter, int spawnCount)
        {
            Transform inst = emitter.transform;
            yield return null;
            while (StillSpawned(inst, spawnCount) && emitter != null && emitter.IsAlive(true))
                yield return null;
            if (StillSpawned(inst, spawnCount))
                Despawn(inst);
        }
    }
}
