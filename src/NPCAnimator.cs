using UnityEngine;

public class NPCAnimator : MonoBehaviour {
	//info for animations
	public Animator Anim;
	[Header("Animator States")]
	public string IdleState = "Idle";
	public string ChaseState = "Chase";
	public string StrafeState = "Walk";
	public string AttackState = "Attack";
	public string AttackState1 = "Attack2";
	public string DamageState = "Damage";
	public string DeathState = "Death";
	
	//gets the animator from this object or its children
	public void Init () {
		Anim = GetComponentInChildren<Animator> ();
	}
	
	//updates the animations based on the behavior state
	public void UpdateAnimator (string CurrentState) {
		//if there is an animator attached
		if (Anim != null) {
			//damage and death are played as triggers
			if (CurrentState.Equals(DamageState)) {
				Anim.SetTrigger(DamageState);
			} else if (CurrentState.Equals(DeathState)) {
				Anim.SetTrigger(DeathState);
				//else play other behaviour animations
			}else {
				// Only layer 0 is checked. Skipping Play when already in the state stops the clip
				// restarting on every call.
				if(!Anim.GetCurrentAnimatorStateInfo(0).IsName(CurrentState))
					Anim.Play(CurrentState);
			}
		}
	}
	
	/// <summary>
	/// Anim must already be set, for example by Init.
	/// </summary>
	public void ChangeSpeed (float speed) {
		Anim.speed = speed;
	}
		
}
