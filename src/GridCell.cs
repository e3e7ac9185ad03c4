using UnityEngine;

/// <summary>
/// One placement square. Its row and column are fixed when the grid is built.
/// </summary>
public class GridCell : MonoBehaviour 
{
    public CellProperties Cell_Grid;
    private AIBehaviour TempAI;

    /// <summary>
    /// Caches the row and column index assigned to each cell in the grid.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public void CacheMatrix(int x, int y)
    {
        Cell_Grid.RowIndex = x;
        Cell_Grid.ColumnIndex = y;
    }

    /// <summary>
    /// Spawns a character at that location.
    /// </summary>
    /// <param name="ID">I.</param>
    /// <param name="Obj">Object.</param>
    /// <param name="Parent">Parent location.</param>
    /// <param name="HP">Character's Health Value.</param>
    public void SpawnObject(int ID, GameObject Obj, Transform Parent, int HP)
    {
        // Spawned at the cell's position and given the cell's rotation, so units face the way
        // their grid is turned.
        GameObject TempObj          = Instantiate(Obj, transform.position, Quaternion.identity);
        TempAI                      = TempObj.GetComponent<AIBehaviour>();
        TempObj.transform.SetParent(Parent);
        TempObj.transform.rotation  = transform.rotation;
        TempAI.Row                  = Cell_Grid.RowIndex;
        TempAI.Column               = Cell_Grid.ColumnIndex;
        TempAI.HP                   = HP;

        // Team is taken from the parent object's exact name. Any other name leaves Team at its
        // default.
        if(Parent.name == "TeamA: Objects")
        {
            TempAI.Team = Teams.TEAM_A;
        }
        else if (Parent.name == "TeamB: Objects")
        {
            TempAI.Team = Teams.TEAM_B;
        }
        // ID is the unit's index in its team list at spawn time; BattleManager matches units by
        // this value.
        TempAI.ID = ID;
    }
}
