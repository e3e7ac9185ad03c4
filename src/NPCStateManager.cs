/*
 * Drives an NPC as a timed state machine. On Start it caches the NPCBehaviour, puts the object on
 * layer 10 or 11 by team and initialises the behaviour; StartBattle then picks one coroutine loop
 * by NPC type, and each loop calls the NPCBehaviour method matching State every UpdateDelay
 * seconds while IsAlive holds. State changes come from outside through ChangeNPCState, and the
 * death methods clear IsAlive, stop the loops and tear down the NPC's components.
 */
using UnityEngine;
using System.Collections;

public class NPCStateManager : MonoBehaviour
{
	//====================================================================================//

	[Header("States")]
	public NPCStates	State;							//	Check NPC State From This.
	/// <summary>
	/// Seconds between ticks; 0.25 gives four ticks a second. It is turned into a WaitForSeconds
	/// once at initialisation, so changing this field later does not affect running loops.
	/// </summary>
	public float 		UpdateDelay;					//	The NPC State Update Or Frame Rate.
	/// <summary>
	/// Every loop checks this before each tick, so clearing it ends the loop after its current
	/// wait.
	/// </summary>
	public bool			IsAlive						=	true;// NPC Alive
	NPCBehaviour		NPC_Main;						//	Main NPC Script 
	WaitForSeconds		NPCUpdateDelay;					//	Wait Update By Default
	//====================================================================================//
	void Start()
	{
		InitializeNPC();
	}

	//====================================================================================//
	void InitializeNPC()
	{
		NPC_Main		 	=	GetComponent<NPCBehaviour>();
		NPCUpdateDelay 	=	new WaitForSeconds(UpdateDelay);
		// Runs after NPC_Main is assigned because the team is read from it.
		SetTeamLayer();
		NPC_Main.InitializeNPCBehaviour();
	}
	void SetTeamLayer()
	{
		// Player-side NPCs go on layer 10, all others on layer 11.
		if(NPCManager.Instance.IsPlayerNPC(NPC_Main.Team))
		{
			gameObject.layer	=	10;
		}
		else
		{
			gameObject.layer	=	11;
		}
	}
	//====================================================================================//
	public void StartBattle()
	{
		StartNPC();
		if(NPC_Main.boxCol != null)
		{
			NPC_Main.boxCol.enabled = false;
		}
		NPC_Main.ChangeIsKinematic();
	}
	void StartNPC()
	{
		// A type with no case here starts no loop, so that NPC never ticks.
		switch(NPC_Main.GetBehaviouType().Type)
		{
			case NPCTypes.Melee:
				State		=	NPCStates.Idle;
				// Only the Giant era adjusts animator speed; other eras keep theirs.
				switch(NPC_Main.GetBehaviouType().Era)
				{
					case NPCEra.Giant:
					NPC_Main.GetAnimator().ChangeSpeed(NPC_Main.GetBehaviouType().GiantAnimationSpeed);
					break;
				}
				StartCoroutine(FSMMelee());
				break;

			case NPCTypes.Ranged:
				State		=	NPCStates.Idle;
				StartCoroutine(FSMRanged());
				break;
			case NPCTypes.AirWithContinueFire:
				// An NPC already flagged InAir keeps whatever State it had, skipping take-off.
				if(!NPC_Main.GetBehaviouType().InAir)
				{
					State		=	NPCStates.FlyUp;
				}	
				// Tiers other than PatrolingAttack and StayInAir start no loop.
				switch(NPC_Main.GetBehaviouType().Tier)
				{
					case AirForceTier.PatrolingAttack:
					StartCoroutine(FSMAirFlyAndDown());	
					break;
					case AirForceTier.StayInAir:
					StartCoroutine(FSMAir());	
					break;
				}
				break;
			case NPCTypes.AirWithStaticFire:
			   	State		=	NPCStates.FlyUp;
				StartCoroutine(FSMAirWithStaticFire());
				break;
			case NPCTypes.Cars:
				State		=	NPCStates.Idle;
				StartCoroutine(FSMCars());	
				break;
			case NPCTypes.Ships:
				// A ship rebuilds its list from its PlaneParking children, one entry per spot
				// holding that spot's plane behaviour, then runs the ranged loop.
				NPC_Main.PlaneStoppingPoint = new System.Collections.Generic.List<NPCBehaviour>();
				System.Collections.Generic.List<PlaneParking> parkingSpots = new System.Collections.Generic.List<PlaneParking>();
				GetComponentsInChildren<PlaneParking>(parkingSpots);
				for(int i=0;i<parkingSpots.Count;i++)
				{
					NPC_Main.PlaneStoppingPoint.Add(parkingSpots[i].PlaneToParkBehaviour);
				}
				State		=	NPCStates.Idle;
				StartCoroutine(FSMRanged());
				break;
			case NPCTypes.Cavalry:
				State		=	NPCStates.Idle;
				StartCoroutine(FSMCavalry());	
				break;
		}
	}
	//====================================================================================//
	#region STATE MANAGMENT
	IEnumerator FSMMelee()
	{
		// Each tick dispatches to the ground methods with the melee Attack; states without a case,
		// such as Retreat, do nothing and the loop keeps waiting.
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.Search();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.Chase();
					break;
				}
				case NPCStates.Strafe:
				{
					NPC_Main.Strafe();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.Attack();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.Dead();
					break;
				}
			}
			// Reuses the cached wait, so every tick of every loop on this NPC is spaced by the
			// same UpdateDelay.
			yield return NPCUpdateDelay;
		}
	}
	
	/// <summary>
	/// Same as the melee loop except that Attack calls AttackRanged; ships use this loop too.
	/// </summary>
	IEnumerator FSMRanged()
	{
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.Search();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.Chase();
					break;
				}
				case NPCStates.Strafe:
				{
					NPC_Main.Strafe();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.AttackRanged();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.Dead();
					break;
				}
			}
			yield return NPCUpdateDelay;
		}
	}
	
	/// <summary>
	/// FlyUp calls Fly, search, chase, attack and death use the air variants, and Retreat calls
	/// RetreatForward.
	/// </summary>
	IEnumerator FSMAir()
	{
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.FlyUp:
				{
					NPC_Main.Fly();
					break;
				}
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.SearchAir();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.ChaseAir();
					break;
				}
				case NPCStates.Strafe:
				{
					NPC_Main.Strafe();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.AttackAir();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.DeadAir();
					break;
				}	
				case NPCStates.Retreat:
				{
					NPC_Main.RetreatForward();
					break;
				}	
			}
			yield return NPCUpdateDelay;
		}
	}
	
	/// <summary>
	/// Cavalry has no Strafe case and uses its own chase, attack and forward-retreat methods.
	/// </summary>
	IEnumerator FSMCavalry()
	{
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.Search();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.ChaseCavalry();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.AttackCavalry();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.Dead();
					break;
				}	
				case NPCStates.Retreat:
				{
					NPC_Main.RetreatForwardCavalry();
					break;
				}	
			}
			yield return NPCUpdateDelay;
		}
	}
	
	/// <summary>
	/// Like the StayInAir loop, plus a FlyDown state, and Retreat calls RetreatForwardGoesDown
	/// instead.
	/// </summary>
	IEnumerator FSMAirFlyAndDown()
	{
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.FlyUp:
				{
					NPC_Main.Fly();
					break;
				}
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.SearchAir();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.ChaseAir();
					break;
				}
				case NPCStates.Strafe:
				{
					NPC_Main.Strafe();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.AttackAir();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.DeadAir();
					break;
				}	
				case NPCStates.Retreat:
				{
					NPC_Main.RetreatForwardGoesDown();
					break;
				}	
				case NPCStates.FlyDown:
				{
					NPC_Main.FlyDown();
					break;
				}		
			}
			yield return NPCUpdateDelay;
		}
	}

	/// <summary>
	/// Takes off with Fly, then searches, chases and attacks like a ranged ground unit but dies
	/// through DeadAir; Retreat has no case.
	/// </summary>
	IEnumerator FSMAirWithStaticFire()
	{
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.FlyUp:
				{
					NPC_Main.Fly();
					break;	
				}
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.Search();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.Chase();
					break;
				}
				case NPCStates.Strafe:
				{
					NPC_Main.Strafe();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.AttackRanged();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.DeadAir();
					break;
				}
			}
			yield return NPCUpdateDelay;
		}
	}
	
	/// <summary>
	/// Vehicles chase and attack with the car methods and retreat backward; Strafe has no case.
	/// </summary>
	IEnumerator FSMCars()
	{
		while(IsAlive)
		{
			switch(State)
			{
				case NPCStates.Idle:
				{
					NPC_Main.Idle();
					break;
				}
				case NPCStates.Search:
				{
					NPC_Main.Search();
					break;
				}
				case NPCStates.Chase:
				{
					NPC_Main.ChaseCars();
					break;
				}
				case NPCStates.Attack:
				{
					NPC_Main.AttackCars();
					break;
				}
				case NPCStates.Dead:
				{
					NPC_Main.Dead();
					break;
				}	
				case NPCStates.Retreat:
				{
					NPC_Main.RetreatBackward();
					break;
				}	
			}
			yield return NPCUpdateDelay;
		}
	}

	#endregion
	//====================================================================================//

	public void ChangeNPCState(NPCStates NewState)
	{
		// An equal state is not rewritten; either way the running loop acts on the new value at
		// its next tick, not at once.
		if(!State.Equals(NewState))
		{
			State		=	NewState;
		}
	}

	#region Dead

	/// <summary>
	/// Clearing IsAlive and stopping coroutines ends the state loop, and the ship check runs first
	/// while NPC_Main is in place. Behaviour, mover, weapon and events go at the end of this frame,
	/// while the animator, behaviour type and this manager stay for two more seconds.
	/// </summary>
	public void NPCDead(NPCStateManager StateManager,NPCBehaviour Behaviour,NPCMovement Mover,NPCAnimator Anim,NPCWeapon Weapon,NPCBehaviourType behaviourType,NPCEvents npcevent)
    {
        IsAlive = false;
		CheckShip();
		Destroy(Behaviour);
		Destroy(Mover);
		Destroy(Anim,2f);
		Destroy(Weapon);
		Destroy(behaviourType,2f);
		Destroy(npcevent);
		StopAllCoroutines();
		Destroy(StateManager,2f);
		Destroy(GetComponent<CapsuleCollider>());
        gameObject.name = gameObject.name + "(DEAD)";
    }
	/// <summary>
	/// Same teardown for air units without the ship check, and it also removes the Rigidbody.
	/// </summary>
	public void NPCDeadAirPlaneDragon(NPCStateManager StateManager, NPCBehaviour Behaviour, NPCMovement Mover, NPCAnimator Anim, NPCWeapon Weapon, NPCBehaviourType behaviourType, NPCEvents npcevent)
	{
		IsAlive = false;
		Destroy(Behaviour);
		Destroy(Mover);
		Destroy(Anim, 2f);
		Destroy(Weapon);
		Destroy(behaviourType, 2f);
		Destroy(npcevent);
		// Unity defers Destroy to the end of the frame, so Behaviour can still be read here after
		// being queued for destruction.
		Destroy(Behaviour.GetComponent<Rigidbody>());
		StopAllCoroutines();
		Destroy(StateManager, 2f);
		Destroy(GetComponent<CapsuleCollider>());
		gameObject.name = gameObject.name + "(DEAD)";
	}

	/// <summary>
	/// For a ship, tells each parked plane's behaviour to change its retreat type.
	/// </summary>
	void CheckShip()
	{
		if (NPC_Main.GetBehaviouType().Type == NPCTypes.Ships)
		{
			for (int i = 0; i < NPC_Main.PlaneStoppingPoint.Count; i++)
			{
				NPC_Main.PlaneStoppingPoint[i].ChangeRetreatType();
			}
		}
	}

	#endregion
}
