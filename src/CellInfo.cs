/*
 * Stores whether a grid cell is occupied and which object sits on it; the flag and the object are
 * set independently.
 */
using UnityEngine;

public class CellInfo : MonoBehaviour {

    bool IsOccupied;
    GameObject SpawnObj;

    public void SetBoolOccupied(bool value)
    {
        IsOccupied = value;
    }
    public bool GetBoolOccupied()
    {
        return IsOccupied;
    }
    public void SetObjectOccupied(GameObject PlacedOnCell)
    {
        SpawnObj = PlacedOnCell;
    }
    public GameObject GetObjectOccupied()
    {
        return SpawnObj ;
    }

}
