/*
 * Registers RunMe with PoolManager.Pools under poolName during Awake, and RunMe logs the name of
 * the pool it receives.
 */
using UnityEngine;

using PathologicalGames;

public class OnCreatedDelegateExample : MonoBehaviour
{
	public string poolName = "Shapes";

	void Awake()
	{
		PoolManager.Pools.AddOnCreatedDelegate( poolName, RunMe );
	}

	public void RunMe( SpawnPool pool )
	{
		Debug.Log( "OnCreatedDelegateExample RunMe ran for pool " + pool.poolName );
	}
}
