/*
 * Each time the pool spawns this object, schedules its return to the Projectiles pool after 2.5
 * seconds.
 */
using UnityEngine;
using PathologicalGames;
public class DespawnItself : MonoBehaviour {

    void OnSpawned()
    {
        PoolManager.Pools["Projectiles"].Despawn(gameObject.transform, 2.5f);
    }
}
