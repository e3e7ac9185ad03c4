using UnityEngine;
using System.Collections;

using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
    public float spawnInterval = 0.25f;

	IEnumerator Start()
	{
		// Looked up once. A missing name fails here before any spawning.
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];

		ParticleSystem prefab = particleSystemPrefab;
		// Each spawn uses the prefab asset's own position and rotation.
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;

        while ( true )
        {
    		yield return new WaitForSeconds( spawnInterval );
            var emitter = particlesPool.Spawn(
    						prefab,
    						prefabXform,
    						prefabRot
    					      );

            // When you spawn a particle system, wait for it to complete before despawning it.
            while ( emitter.IsAlive( true ) )
                yield return new WaitForSeconds( 3 );

            // Or, you can despawn the particle system by telling the pool when to despawn it.
            // It lets the particle system play for 2 seconds before despawning it.
            ParticleSystem inst = particlesPool.Spawn(
                                    prefab,
                                    prefabXform,
                                    prefabRot
                                  );
            // The pool despawns this instance itself 2 seconds later.
            particlesPool.Despawn( inst.transform, 2 );

            yield return new WaitForSeconds( 2 );
            particlesPool.Spawn( prefab, prefabXform, prefabRot );
        }
	}
}
