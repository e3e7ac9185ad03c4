using UnityEngine;
using System.Collections;

/// <summary>
/// Parking spot on a ship: when its plane enters the trigger it idles, then flies up again after
/// the delay.
/// </summary>
public class PlaneParking : MonoBehaviour
{
	public Transform 		PlaneToPark;					//	The Plane To Park facing the water.
	public NPCBehaviour 	PlaneToParkBehaviour;			//	The NPC Behaviour Of The Plane.
	public float			DelayBetweenNextFly	= 2f;		//	The Delay Between Next Fly Of That Plane.
	NPCAnimator				NPCAnim;						//	The NPC Animator
	NPCStateManager			NPCState;						//	The NPC State
	WaitForSeconds			Wait;							//	Wait Value 
	//====================================================================================//	
	void Start()
	{
		Wait		=	new WaitForSeconds(DelayBetweenNextFly);
		NPCAnim		=	PlaneToParkBehaviour.GetComponent<NPCAnimator>();
		NPCState	=	PlaneToParkBehaviour.GetComponent<NPCStateManager>();
	}
	//====================================================================================//
	void OnTriggerEnter(Collider Other)
	{
		// Matches by name, so any collider with the same name as the plane also triggers parking.
		if(Other.name == PlaneToPark.name)
		{
			NPCAnim.UpdateAnimator(NPCAnim.IdleState);
			StartCoroutine(AgainMovePlane());
		}
	}
	IEnumerator AgainMovePlane()
	{
		yield return Wait;
		NPCState.ChangeNPCState(NPCStates.FlyUp);
	}
}
