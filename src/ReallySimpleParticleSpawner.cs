/*
 * Spawns prefab from the pool named poolName at this object's position and rotation, then again
 * every spawnInterval seconds.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
    public string poolName;

    public float spawnInterval = 1.0f;

    public ParticleSystem prefab;

    void Start()
    {
        StartCoroutine( ParticleSpawner() );
    }

	IEnumerator ParticleSpawner()
    {
        while (true)
        {
            // The pool is looked up by name on each pass, so it must exist under poolName whenever
            // a spawn happens.
            PoolManager.Pools[poolName].Spawn(
                                            prefab,
                                            transform.position,
                                            transform.rotation
                                         );
            yield return new WaitForSeconds(spawnInterval);
        }
    }
}
