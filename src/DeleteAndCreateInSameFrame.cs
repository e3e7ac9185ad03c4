/*
 * Loops without end: it creates a pool from poolPrefab, destroys it by name after two seconds and
 * creates another, then destroys every pool through PoolManager.Pools two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PathologicalGames;

public class DeleteAndCreateInSameFrame : MonoBehaviour
{
    public SpawnPool poolPrefab;

    void Start()
    {
        StartCoroutine(DoIt());
    }


    IEnumerator DoIt()
    {
        while (true)
        {
            SpawnPool pool = Instantiate(poolPrefab);
            yield return new WaitForSeconds(2);

            PoolManager.Pools.Destroy(pool.poolName);

            pool = Instantiate(poolPrefab);
            yield return new WaitForSeconds(2);

            PoolManager.Pools.DestroyAll();
        }
    }
}
