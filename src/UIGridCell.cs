using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cell_Grid Index
/// </summary>
public class UIGridCell : MonoBehaviour {

    public CellProperties Cell_Grid;                                    /*Grid cell unit properties*/
    public Image Icon;                                                  /* Image holder of the unit's icon in a grid cell*/
    public Teams Team;
    public bool Occupied;                                               /* Flag to check if the cell is currently occupied or not*/

    private BattlePlacement BP;                                         /* Reference to the main script */

    /// <summary>
    /// BP is found in Start; ToggleGridCell and ClearCell need it.
    /// </summary>
    void Start() {

        BP = FindObjectOfType<BattlePlacement>();                       /* Find the main script holder object */
        Occupied = false;                                               /* The cell is not occupied by default */

    }
	
    /// <summary>        
    /// CacheMatrix function to cache the row and column indices given from generating the grid.
    /// </summary> 
    /// <remarks>
    /// This is done in order to determine which cell we have clicked from the metadata script,
    /// since now it has all the properties of a cell.
    /// </remarks>
    public void CacheMatrix(int x, int y) {

        Cell_Grid.RowIndex = x;
        Cell_Grid.ColumnIndex = y;

    }
    /// <summary>        
    /// ToggleGridCell function to add or remove a character from a cell.
    /// </summary>
    public void ToggleGridCell() {

        /* Check Selection to avoid dropping characters when there is nothing in inspector*/
        if (MetaData.Instance.TempCharacter.ObjPrefab != null) { 

            if (!Occupied) {                            /* Cell Vacant */

                if (BP.CheckGridValue()) {              /* Check if the maximum blocks are placed according to the current level or sandbox mode */
                
                    // The price is written before the coin check, so it is reset to 0 below when
                    // the player cannot afford it.
                    Cell_Grid.Price = MetaData.Instance.TempCharacter.Price;

                    if (BP.CheckCoinAmount(Cell_Grid.Price)) {



                        Icon.sprite = MetaData.Instance.TempCharacter.Icon;
                        Icon.enabled = true;
                        Cell_Grid.ObjPrefab = MetaData.Instance.TempCharacter.ObjPrefab;
                        Cell_Grid.HP = MetaData.Instance.TempCharacter.HP;
                        Cell_Grid.Icon = MetaData.Instance.TempCharacter.Icon;
                        Cell_Grid.RewardXP =MetaData.Instance.TempCharacter.RewardXP;
                        // Team records which side placed the unit; ClearCell uses it to refund
                        // only team A.
                        Team = BP.CurrentTeam;
                        Occupied = true;
                        // Fields are filled before AddToTeam so the team entry carries the unit's
                        // data.
                        BP.AddToTeam(Cell_Grid);

                    } else {

                        Cell_Grid.Price = 0;

                    }


                }

            } else if (Occupied && MetaData.Instance.TempCharacter.ObjPrefab == Cell_Grid.ObjPrefab) { /* Same selection */

                // Called before Price is zeroed so the refund uses the placed unit's price.
                BP.RemoveFromTeam(Cell_Grid);                                               /* Remove character from cell and return coins*/
                Icon.sprite = null;
                Icon.enabled = false;
                Cell_Grid.ObjPrefab = null;
                Cell_Grid.Icon = null;
                Cell_Grid.HP = 0;
                Cell_Grid.Price = 0;
                Cell_Grid.RewardXP = 0;
                Occupied = false;
            }

        }
    }
    /// <summary>        
    /// ClearCell function to clear the cell in case of a remove function calling.
    /// </summary>
    public void ClearCell() {

        if (Team == Teams.TEAM_A) {
            BP.TempCoins += Cell_Grid.Price;
        }
        Icon.sprite = null;
        Icon.enabled = false;
        Cell_Grid.ObjPrefab = null;
        Cell_Grid.Icon = null;
        Cell_Grid.HP = 0;
        Cell_Grid.Price = 0;
        Cell_Grid.RewardXP = 0;
        Occupied = false;

    }

}
