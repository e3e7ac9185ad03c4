/*
 * Inspector settings for one NPC that its other components read: type, era and tier choose which
 * state-machine loop NPCStateManager starts, and the other fields hold retreat, flight, hit and
 * death settings.
 */
using UnityEngine;

public class NPCBehaviourType : MonoBehaviour
{
	public NPCTypes		Type;							//	Type of NPC	 Melee/Ranged/Air/Cars/Ships/Cavalary
	public NPCEra		Era;							//	Era of NPC Ancient/Medi-eval/ReNaissance/Pre-Modern/Modern

	public AirForceTier Tier;							//	Tier Of Airforce
	
	[Header("Giant Control")]
	public float GiantAnimationSpeed=2f;

	[Header ("Retreat Controls")]
	public float		cooldown;
	public float		RetreatPointOffset = 20f;
	public float		retreatCoolDown = 5f;
	public float		moveUpTime = 2f;
	public float		moveDowntime = 2f;	

	[Header ("Air Controls")]
	public Transform	RetreatPoint;
	public float		rotatespeed;
	public float		AttackRotateSpeed;
	public Transform	LandingPoint;
	/// <summary>
	/// When already true at battle start, an AirWithContinueFire NPC does not switch to FlyUp.
	/// </summary>
	public bool			InAir;

	[Header ("Hit Effects")]
	public GameObject	BloodEffect;					//	The NPC blood particle from NPC body when engaging attack.
	public GameObject	EffectPoint;
    public GameObject DragonHitEffectParticle;

	[Header("Dead Types")]
	public DeadType		DeadEffect;
	public GameObject	RagDoll;
	/// <summary>
	/// Its position is where the drawn ray starts for bullets that carry a rayshoot component.
	/// </summary>
	public GameObject	ChildThrowing;
	public GameObject	DeadReplacement;
	public GameObject	Particle;
	
	[Header("Air Dead")]
	public bool			ApplyTorqueOnDead;
}
