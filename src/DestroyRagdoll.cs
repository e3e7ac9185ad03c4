/*
 * Winds down a ragdoll: after DestroyTimeForForce seconds it removes the assigned ConstantForce,
 * and after DestroyTime seconds it disables every collider on it and its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyRagdoll : MonoBehaviour
{

    public ConstantForce force;

    public float DestroyTime = 1f;
    public float DestroyTimeForForce = 0.5f;

    List<Collider> coll;

    // Use this for initialization
    void Start()
    {
        coll = new List<Collider>();

        StartCoroutine(DisableColliders(DestroyTime));
        StartCoroutine(RemoveForceOnObject(DestroyTimeForForce));

        // Filling the list after the coroutines start still works, because both yield before
        // reading it and resume no earlier than a later frame.
        GetComponentsInChildren<Collider>(coll);
    }

    IEnumerator RemoveForceOnObject(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(force);
    }
    IEnumerator DisableColliders(float time)
    {
        yield return new WaitForSeconds(time);

        for (int i = 0; i < coll.Count; i++)
        {
            coll[i].enabled = false;
        }
    }
}
