/*
 * Draws a line from StartPoint to AimPoint by writing Trail's first two positions.
 */
using UnityEngine;

public class rayshoot : MonoBehaviour {

    public LineRenderer Trail;
    public Vector3 StartPoint,AimPoint;

    public void DrawRay()
    {
        Trail.SetPosition(0, StartPoint);
        Trail.SetPosition(1, AimPoint);
    }
}
