using UnityEngine;

/// <summary>
/// Class containing the cell properties used in the grid system.
/// </summary>
[System.Serializable]
public class CellProperties
{
    /// <summary>
    /// Row and column locate the unit on a placement grid; MatrixGrid matches these against the
    /// cells it generates.
    /// </summary>
    public int RowIndex = 0;
    public int ColumnIndex = 0;

    public int Price = 0;
    public int HP = 0;
    /// <summary>
    /// Price and RewardXP of surviving player units are summed into the victory bonus.
    /// </summary>
    public int RewardXP = 0;

    public Sprite Icon = null;
    public GameObject ObjPrefab = null;
}
