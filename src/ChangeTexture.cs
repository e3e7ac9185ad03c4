/*
 * Defines a component whose Start does nothing, so adding it has no effect.
 */
using UnityEngine;

public class ChangeTexture : MonoBehaviour {

    void Start()
    {
    }
}
