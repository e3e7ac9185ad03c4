/*
 * Adds wheel colliders to the four wheel transforms when asked and stores references to them, and
 * on every physics step moves the rigidbody's center of mass to the marker transform.
 */
using UnityEngine;

public class CarCreating : MonoBehaviour {

    public Rigidbody rb;
    public Transform com;

    [Header("Wheel Transform")]
    public Transform LeftFrontWheel;
    public Transform RightFrontWheel;
    public Transform LeftRearWheel;
    public Transform RightRearWheel;

    [Header("Wheel Collider")]
    public WheelCollider LeftFrontWheelCollider;
    public WheelCollider RightFrontWheelCollider;
    public WheelCollider LeftRearWheelCollider;
    public WheelCollider RightRearWheelCollider;

    public void CreateWheelColliders () {

        // Each wheel transform must be assigned, or these calls throw before any collider is
        // stored.
        LeftFrontWheel.gameObject.AddComponent<WheelCollider>();
        RightFrontWheel.gameObject.AddComponent<WheelCollider>();
        LeftRearWheel.gameObject.AddComponent<WheelCollider>();
        RightRearWheel.gameObject.AddComponent<WheelCollider>();

        LeftFrontWheelCollider = LeftFrontWheel.gameObject.GetComponent<WheelCollider>();
        RightFrontWheelCollider = RightFrontWheel.gameObject.GetComponent<WheelCollider>();
        LeftRearWheelCollider = LeftRearWheel.gameObject.GetComponent<WheelCollider>();
        RightRearWheelCollider = RightRearWheel.gameObject.GetComponent<WheelCollider>();
    }

    void FixedUpdate()
    {
        // centerOfMass is local to the rigidbody, so the marker's world position is converted into
        // this object's local space, and redoing it each step follows the marker if it moves.
        rb.centerOfMass = transform.InverseTransformPoint(com.position);
    }
}
