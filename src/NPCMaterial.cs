/*
 * Caches the parent NPCBehaviour and fetches this object's SkinnedMeshRenderer, at Start and on
 * any Init call.
 */
using UnityEngine;

public class NPCMaterial : MonoBehaviour
{
	NPCBehaviour NPC_Main;

	void Start()
	{
		Init();
	}
	public void Init()
	{
		NPC_Main = GetComponentInParent<NPCBehaviour>();
		SkinnedMeshRenderer Skin = GetComponent<SkinnedMeshRenderer>();
	}
}
