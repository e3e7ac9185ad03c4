using UnityEngine;
using System;

//Classes related to handling AI Death.
//This can be any enemy death in the game with a simple
//death animation on it.
public class AIDeath : MonoBehaviour {
    Animator Anim;

    //This class will take care of the death animation
    //based on the parameter specified.
    //Parameter 1 represents animation state
    //parameter 2 represents any Material that can overwrite the material 
    //on one of the body parts of the AI Characters
    public void Dead(string AnimState, Material ObjMaterial)
    {
        // Only direct children are searched, not deeper descendants, so a "Body" part nested under
        // another bone or child keeps its old material.
        foreach (Transform bodyParts in transform)
        {
            if (bodyParts.gameObject.name.Equals("Body"))
            {
                // Assigning .material gives this renderer its own material instance, so the swap
                // affects only this enemy and not others sharing the asset.
                bodyParts.gameObject.GetComponent<SkinnedMeshRenderer>().material = ObjMaterial;
            }
        }

        //see if there is an animator on the gameobject
        Anim = gameObject.GetComponent<Animator>();

        //if state exist, animator will play it.
        if (AnimState != string.Empty)
        {
            // Play jumps straight to the state, skipping any transition conditions set up in the
            // Animator.
            Anim.Play(AnimState);
        }
        else
        {
            //animator will fail to play any unspecified states.
            Debug.LogWarning("Specified state does not exist on " + gameObject.name);
        }
    }
}
