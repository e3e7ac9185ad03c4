/*
 * Moves an NPC's Rigidbody on each FixedUpdateMe call once StartMovement has given a target and
 * direction flags: forward while turning toward the target, straight backward, or vertically with
 * gravity toggled. Init must run first to cache the Rigidbody and NPCBehaviour, and StopMovement
 * halts motion but keeps the flags.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]

public class NPCMovement : MonoBehaviour
{
	public bool CanDebug;

	private bool canRotate;
	private bool moveUp;
	private bool moveDown;

	[Header("Movement Attributes")]
	public float		MoveSpeed = 100f;
	public float		RotateSpeed = 360f;
	
	Rigidbody rb;
	Transform	Target		=	null;
	NPCBehaviour behaviour;
	bool CanMove;
	bool freezeStarted;

	public void Init()
	{
		rb = GetComponent<Rigidbody>();
		behaviour = GetComponent<NPCBehaviour>();
	}

	public void ChangeRigidBodyProperty()
	{
		rb.isKinematic = false;
	}

	/// <summary>
	/// Runs once per component, three seconds after the first StartMovement call, then locks
	/// vertical position and all rotation.
	/// </summary>
	IEnumerator FreezeAfterDelay(float time)
	{
		yield return new WaitForSeconds(time);
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
	}

	/// <summary>
	/// A null Target leaves the previous target and flags as they were and does not enable motion,
	/// but still starts the one-time freeze timer.
	/// </summary>
	public void StartMovement(Transform Target,bool rotation,bool Up,bool Down)
	{
		if(Target != null)
		{
			this.Target	=	Target;
			canRotate = rotation;
			moveUp = Up;
			moveDown = Down;
			CanMove = true;
		}
		if(!freezeStarted)
		{
			StartCoroutine(FreezeAfterDelay(3f));
			freezeStarted = true;
		}
	}

	public void FixedUpdateMe()
	{
		if(CanMove)
		{
			if(Target != null)
			{
				if(CanDebug)
				{
					print(Target.name);
				}
				if(canRotate)
				{
					// Step length is MoveSpeed times deltaTime, so 100 at a 0.02 second step moves
					// 2 units.
					rb.MovePosition(transform.position + transform.forward * Time.deltaTime * MoveSpeed);
					behaviour.LookAtCustom(RotateSpeed,Target);
				}
				else if(!canRotate)
				{
					rb.MovePosition(transform.position + (-transform.forward) * Time.deltaTime * MoveSpeed);
				}
			}
			// Vertical moves run in addition to the horizontal one; rising turns gravity off and
			// descending turns it back on.
			if(moveUp)
			{
				rb.useGravity = false;
				rb.MovePosition(transform.position + transform.up * Time.deltaTime * MoveSpeed);
			}
			if(moveDown)
			{
				rb.useGravity = true;
				rb.MovePosition(transform.position + (-transform.up) * Time.deltaTime * MoveSpeed);
			}
		}
	}

	public void StopMovement()
	{
		CanMove = false;
	}

	public void MoverDead()
	{
		rb.useGravity = true;
	}
}
