/*
 * Logs this object's name and the pool's name from OnSpawned and OnDespawned, each of which takes
 * the SpawnPool involved as its argument.
 */
using UnityEngine;

using PathologicalGames;
public class OnSpawnedExample : MonoBehaviour
{
    void OnSpawned(SpawnPool pool)
    {
        Debug.Log(
            string.Format(
            "OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.",
            name, pool.poolName)
        );
    }

    void OnDespawned(SpawnPool pool)
    {
        Debug.Log(
            string.Format(
            "OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.",
            name, pool.poolName)
        );
    }
}
