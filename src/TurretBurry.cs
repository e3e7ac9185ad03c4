/*
 * On touching a layer 8 object, it disables its collider and gravity and adds a downward
 * ConstantForce. With force and mass both 1e-8, the acceleration is 1 unit per second squared.
 */
using UnityEngine;

public class TurretBurry : MonoBehaviour {
    private void OnCollisionEnter(Collision Col)
    {
        if(Col.gameObject.layer == 8)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Collider>().enabled = false;
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().mass = 0.00000001f;
            gameObject.AddComponent<ConstantForce>();
            GetComponent<ConstantForce>().force = new Vector3(0, -0.00000001f, 0);
        }
    }

}
