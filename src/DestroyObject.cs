/*
 * Lets a UI event or another caller destroy the GameObject holding this component.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {

	public void DestroyItself () {
        Destroy(gameObject);
	}
	
}
