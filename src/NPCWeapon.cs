/*
 * Fires an NPC's weapon on request. Init, which must run before any firing, takes the owning
 * NPCBehaviour, chooses the opposing team's layer name as the target and caches damage, audio, the
 * child melee hitbox and the sequential wait. FireWeapon then arms the melee hitbox, spawns one
 * pooled bullet per origin after shootdelay, or spawns bullets one origin at a time with a fixed
 * gap, turning each origin toward the current target first; every call also plays the attack
 * sound.
 */
using UnityEngine;
using System.Collections;

public class NPCWeapon : MonoBehaviour
{
	public float				AttackDelay = 1f;
	[Header("Weapon Properties")]
	public NPCWeapons		Weapon;
	/// <summary>
	/// Overwritten by Init with the opposing team's name, TeamB for player NPCs and TeamA
	/// otherwise.
	/// </summary>
	public string			TargetMask;
	public float				DamageAmount;
	public AudioClip		AttackSound;
	NPCBehaviour			NPC_Main;

	[Header("Projectile Properties")]
	public GameObject		BulletPrefab;
	public Transform[]		ProjectileOrigin;
	public GameObject		spark;
	public Transform[] 		SparkOrigin;	
	NPCProjectileBullet	TempBullet;
	public float			OriginOffset;
	/// <summary>
	/// Single-bit mask from the target layer index; a layer at index 11 gives 1&lt;&lt;11 = 2048.
	/// Only set for projectile and sequential weapons.
	/// </summary>
	int						TargetLayerMask;	
	AudioSource				Audio;
	
	/// <summary>
	/// Holds the most recently spawned bullet; both bullet coroutines overwrite it.
	/// </summary>
	Transform 				Bullet;
	NPCMeleeWeaponAttack	MeleeAttack;

	[Header("Sequencial Shooting")]
	public GameObject		SequencialBulletPrefab;
	public Transform[]		SequencialProjectileOrigin;
	public GameObject		Sequencialspark;
	public Transform[] 		SequencialSparkOrigin;	
	public float				SequencialShootingDelay = 1f;
	public float				SequencialOriginOffset;
	WaitForSeconds			SequencialShootingDelayRoutine;
	GetLayers				Layer;
	
	//====================================================================================//
	public void Init(NPCBehaviour Behaviour)
	{
		NPC_Main			=	Behaviour;
		Audio				=	GetComponent<AudioSource>();
		
		if(NPCManager.Instance.IsPlayerNPC(NPC_Main.Team))
		{
			TargetMask	=	"TeamB";
		}
		else
		{
			TargetMask	=	"TeamA";
		}
		
		DamageAmount		=	NPC_Main.Damage;
		switch(Weapon)
		{
			case NPCWeapons.PROJECTILE:
			DamageAmount	=	NPC_Main.Damage;
			TargetLayerMask		=	1<<LayerMask.NameToLayer(TargetMask);
			break;
			case NPCWeapons.SEQUENCIAL:
			DamageAmount	=	NPC_Main.Damage;
			TargetLayerMask		=	1<<LayerMask.NameToLayer(TargetMask);
			break;
		}

		MeleeAttack			=	GetComponentInChildren<NPCMeleeWeaponAttack>();
		// Built once here, so editing SequencialShootingDelay later does not change the gap.
		SequencialShootingDelayRoutine = new WaitForSeconds(SequencialShootingDelay);

	}
	//====================================================================================//
	public enum GetLayers
	{
		MyTeam = 0,
		EnemyTeam,
	}
	//====================================================================================//
	int GetTeamLayer(GetLayers layervalue,NPCTeams Team)
	{
		switch(layervalue)
		{
			case GetLayers.MyTeam:
			if(Team==NPCTeams.TeamA)
			{
				return 10;
			}
			else if(Team==NPCTeams.TeamB)
			{
				return 11;
			}
			break;

			case GetLayers.EnemyTeam:
			if(Team==NPCTeams.TeamA)
			{
				return 11;
			}
			else if(Team==NPCTeams.TeamB)
			{
				return 10;
			}
			break;
		}
		// Any other team falls through to layer 12.
		return 12;
	}
	//====================================================================================//
	
	public void FireWeapon()
	{
		switch(Weapon)
		{
			case NPCWeapons.MELEE:
			FireMeleeWeapon();
			break;
			
			case NPCWeapons.PROJECTILE:
			FireProjectileWeapon();
			break;	
			
			case NPCWeapons.SEQUENCIAL:
			FireProjectileWeaponSequencial();
			break;
		}
		// Plays once per call for every weapon kind, even when sequential shots spread over time.
		Audio.PlayOneShot(AttackSound);
	}
	/// <summary>
	/// Seconds InstantiateBullet waits before a projectile volley; sparks appear at once, so 0.3
	/// puts the flash 0.3 seconds ahead of the bullets.
	/// </summary>
	public float shootdelay;
	//====================================================================================//
	public void FireMeleeWeapon()
	{
		// Only an object named exactly "Giant" also shakes the camera, half a second after the
		// swing starts.
		if(name == "Giant")
		{
			Invoke("ShakeCamera",0.5f);
		}
		MeleeAttack.Col.enabled			=	true;
		MeleeAttack.Damage				=	NPC_Main.Damage;
		// The enemy layer comes from GetTeamLayer, so a TeamA attacker's hitbox targets layer 11.
		MeleeAttack.EnemyLayer 			= 	GetTeamLayer(GetLayers.EnemyTeam,NPC_Main.Team);
	}
	void ShakeCamera()
	{
		CameraMovement.Instance.CameraShake();
	}

	//====================================================================================//
	public void FireProjectileWeapon()
	{
		StartCoroutine(InstantiateBullet(shootdelay));
		InstantiateSpark();
	}
	//====================================================================================//
	
	IEnumerator InstantiateBullet(float delay)
	{
		yield return new WaitForSeconds(delay);
		for(int i=0;i<ProjectileOrigin.Length;i++)
		{
			TargetOffset(ProjectileOrigin[i]);
			// Taken from the pool named Projectiles at the origin's pose right after TargetOffset
			// has turned it.
			Bullet						= PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(BulletPrefab, ProjectileOrigin[i].position, ProjectileOrigin[i].rotation);
			TempBullet					= Bullet.gameObject.GetComponent<NPCProjectileBullet>();
			TempBullet.CollisionMask	= TargetMask;
			TempBullet.LayerMaskVal 	= TargetLayerMask;
			// Default layer index 3, replaced by 10 or 11 when the mask names a team.
			TempBullet.LayerIndex 		= 3;
			
			if(TempBullet.CollisionMask == "TeamA")
			{
				TempBullet.LayerIndex 	= 10;
			}
			else if(TempBullet.CollisionMask == "TeamB")
			{
				TempBullet.LayerIndex 	= 11;
			}
			// Reads the NPC's current target at spawn time, so a target must still be set when the
			// delayed volley fires.
			Bullet.GetComponent<NPCProjectileBullet>().targetObject = NPC_Main.TargetAI_T.gameObject;
			Bullet.GetComponent<NPCProjectileBullet>().targetCollider = Bullet.GetComponent<NPCProjectileBullet>().targetObject.GetComponent<Collider>();
			// A bullet with rayshoot acts as an instant shot: it draws a line from ChildThrowing
			// to the target, damages the target directly and goes back to the pool after half a
			// second.
			if (Bullet.GetComponent<rayshoot>() != null)
			{
				Bullet.GetComponent<rayshoot>().AimPoint = NPC_Main.TargetAI_T.position;
				Bullet.GetComponent<rayshoot>().StartPoint = NPC_Main.GetBehaviouType().ChildThrowing.transform.position;
				Bullet.GetComponent<rayshoot>().DrawRay();
                NPC_Main.TargetAI_B.ReceiveDamage(NPC_Main.Damage);
				PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(Bullet, 0.5f);
			}
			// Set last, after any instant-shot damage has already been dealt.
			TempBullet.BulletDamage		=	DamageAmount;
			TempBullet					=	null;
		}
	}

	void InstantiateSpark()
	{
		for(int i=0;i<SparkOrigin.Length;i++)
		{
			Transform Sparkofbullet = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(spark, SparkOrigin[i].position, SparkOrigin[i].rotation);
			// Sparks fire at once, one per origin, and go back to the pool 0.05 seconds later.
			PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(Sparkofbullet, 0.05f);
		}
	}
	//====================================================================================//
	Quaternion rotation;
	Quaternion sequencialrotation;
	void TargetOffset(Transform ProjectileStartingPoint)
	{
		// Aims 3 units above the target, raised further with distance: with offset 2 at squared
		// distance 30 the lift is 2*(30/15) = 4.
		Vector3 direction	  = ((NPC_Main.TargetAI_T.position+Vector3.up* 3f) - ProjectileStartingPoint.position);
		rotation = Quaternion.LookRotation(direction + new Vector3(0, OriginOffset*(NPC_Main.distanceToTarget/15), 0));
		// Slerp clamps its factor at 1, so at any frame time of 0.004 seconds or more, such as
		// 0.02 giving 5, the origin snaps straight to the aim.
		ProjectileStartingPoint.rotation = Quaternion.Slerp(ProjectileStartingPoint.rotation, rotation, Time.deltaTime * 250);
	}
	
	//====================================================================================//
	public void FireProjectileWeaponSequencial()
	{
		// Bullets and sparks run as two parallel coroutines with the same spacing, so each origin
		// fires together with its spark.
		StartCoroutine(InstantiateSequencialBullet());
		StartCoroutine(InstantiateSequencialSpark());
	}
	//====================================================================================//
	
	IEnumerator InstantiateSequencialBullet()
	{
		
		// With three origins and a 1 second delay, shots leave at 0, 1 and 2 seconds; a wait also
		// follows the last shot.
		for(int i=0;i<SequencialProjectileOrigin.Length;i++)
		{
			SequecnialTargetOffset(SequencialProjectileOrigin[i]);
			Bullet						= PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(SequencialBulletPrefab, SequencialProjectileOrigin[i].position, SequencialProjectileOrigin[i].rotation);
			TempBullet					= Bullet.gameObject.GetComponent<NPCProjectileBullet>();
			TempBullet.CollisionMask	= TargetMask;
			TempBullet.LayerMaskVal 	= TargetLayerMask;
			TempBullet.LayerIndex 		= 3;

			if(TempBullet.CollisionMask == "TeamA")
			{
				TempBullet.LayerIndex 	= 10;
			}
			else if(TempBullet.CollisionMask == "TeamB")
			{
				TempBullet.LayerIndex 	= 11;
			}
			Bullet.GetComponent<NPCProjectileBullet>().targetObject = NPC_Main.TargetAI_T.gameObject;
			Bullet.GetComponent<NPCProjectileBullet>().targetCollider = Bullet.GetComponent<NPCProjectileBullet>().targetObject.GetComponent<Collider>();
			TempBullet.BulletDamage		=	DamageAmount;
			TempBullet					=	null;
			yield return SequencialShootingDelayRoutine;
		}
	}
	
	IEnumerator InstantiateSequencialSpark()
	{
		for(int i=0;i<SequencialSparkOrigin.Length;i++)
		{
			Transform SparkofbulletS = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(Sequencialspark, SequencialSparkOrigin[i].position, SequencialSparkOrigin[i].rotation);
			PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(SparkofbulletS, 0.05f);
			yield return SequencialShootingDelayRoutine;
		}
	}
	
	void SequecnialTargetOffset(Transform ProjectileStartingPoint)
	{
		// Unlike TargetOffset, aims at the target's position itself with no fixed 3-unit lift,
		// adding only the distance-scaled SequencialOriginOffset.
		Vector3 direction		= ((NPC_Main.TargetAI_T.position) - ProjectileStartingPoint.position);
		rotation = Quaternion.LookRotation(direction + new Vector3(0, SequencialOriginOffset*(NPC_Main.distanceToTarget/15), 0));
		ProjectileStartingPoint.rotation = Quaternion.Slerp(ProjectileStartingPoint.rotation, rotation, Time.deltaTime * 250);
	}
}
