using System;
using UnityEngine;


/// <summary>
/// Serializable so that entries show and save in the Inspector.
/// </summary>
[System.Serializable]
public class NPCs {
	public NPCBehaviour AI;
	public Transform AITransform;
	
	//create a way to add an npc to the listed NPCs
	public NPCs (NPCBehaviour ai, Transform t) {
		this.AI = ai;
		this.AITransform = t;
	}
}
