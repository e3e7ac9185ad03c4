/*
 * Sinks its object downward at one unit per second and destroys it eight seconds after Start.
 */
using UnityEngine;

public class DeathMovement : MonoBehaviour {

    private void Start()
    {
        Destroy(this.gameObject, 8f);
    }

    void Update ()
    {
        this.transform.position += Vector3.down * Time.deltaTime;
	}
}
