/*
 * Moves a unit forward at a given speed while yawing it toward a world-space direction; a speed of
 * zero leaves it untouched.
 */
using UnityEngine;

public class AIMovement : MonoBehaviour
{
    private Transform Self;

    private float m_TurnAmount;
    private float TurnSpeed;
    private Vector3 m_GroundNormal = Vector3.up;

    public float Multiplier = 100.0f;

    private void Start()
    {
        Self = GetComponent<Transform>();

        // Integer Random.Range excludes the top value, so each unit turns at a rate of 5 to 8.
        TurnSpeed = Random.Range(5,9);
    }

    public void Move(Vector3 Direction, float MovementSpeed)
    {   
        if(MovementSpeed != 0)
        {
            if (Direction.magnitude > 1f) Direction.Normalize();
            
            Direction = transform.InverseTransformDirection(Direction);
            Direction = Vector3.ProjectOnPlane(Direction, m_GroundNormal);
            // Signed heading in radians, so a direction to the local right gives about 1.57.
            m_TurnAmount = Mathf.Atan2(Direction.x, Direction.z);

            Self.Translate(Vector3.forward * Time.deltaTime * MovementSpeed);
            
            Self.Rotate(0, m_TurnAmount * (TurnSpeed * Multiplier) * Time.deltaTime, 0);
        }
    }
}
