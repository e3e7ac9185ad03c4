using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds both placement grids, spawns the saved teams onto them and ends the battle when a side is
/// emptied.
/// </summary>
public class MatrixGrid : MonoBehaviour
{
    [Header("3D Grid")]
    public int Rows;
    public int Columns;
    public GameObject Cell;
    
    [Header("Grid Transforms")]
    public Transform TeamA_T;
    public Transform TeamA_Parent;
    public Transform TeamB_T;
    public Transform TeamB_Parent;

    public List<GridCell> TeamACells = new List<GridCell>();
    public List<GridCell> TeamBCells = new List<GridCell>();
    public List<CellProperties> TeamA;
    public List<CellProperties> TeamB;

    [Header("UI Elements")]
    public Text TeamAQuantity;
    public Text TeamBQuantity;
    public Text PlayerName;
    public Text BonusCoins;
    public Text BonusXP;
    public Text StatusMessage;
    public GameObject StatusPanel;
    public GameObject ActionCamera;

    public int CellOffset = 5;

    private bool TriggerdActionCam = false;
    private bool LastState = false;
    private int CoinsReward = 0;
    private int XPReward = 0;

    /// <summary>
    /// Called by children AI to activate an action camera when ever the character dies or an enemy dies.
    /// </summary>
    /// <param name="Target">Target.</param>
    public void ActivateActionCam(Transform Target)
    {
        // Only the first call moves the camera; later deaths are ignored for the rest of the
        // scene.
        if (!TriggerdActionCam)
        {
            TriggerdActionCam = true;
            ActionCamera.SetActive(true);
            ActionCamera.transform.position = Target.position;
            ActionCamera.GetComponentInChildren<ActionCamera>().SetTarget(Target);
        }
    }

    /// <summary>
    /// Generates the grid as per the properties of Row and Column.
    /// </summary>
    /// <param name="ParentObj">Parent object.</param>
    /// <param name="isPlayer">If set to <c>true</c> is player.</param>
    private void GenerateGrid(Transform ParentObj, bool isPlayer)
    {
        int _TempRowIndex = 0, _TempColIndex = 0;

        // Positions advance in CellOffset steps, e.g. 3 rows at offset 5 give x = 0, 5, 10 with
        // row indices 0, 1, 2.
        for (int _PosX = 0; _PosX < Rows * CellOffset; _PosX += CellOffset)
        {
            _TempColIndex = 0;
            for (int _PosZ = 0; _PosZ < Columns * CellOffset; _PosZ += CellOffset)
            {
                GameObject TempBlock                        = Instantiate(Cell, Vector3.zero, ParentObj.rotation);
                TempBlock.transform.SetParent(ParentObj);
                TempBlock.transform.localPosition           = new Vector3(_PosX, 0.0f, _PosZ);
                // Cells are flattened to thin tiles.
                TempBlock.transform.localScale              = new Vector3(1.0f, 0.03f, 1.0f);

                TempBlock.GetComponent<GridCell>().CacheMatrix(_TempRowIndex, _TempColIndex);

                if (isPlayer)
                {
                    TeamACells.Add(TempBlock.GetComponent<GridCell>());
                }
                else
                {
                    TeamBCells.Add(TempBlock.GetComponent<GridCell>());
                }
                _TempColIndex += 1;
            }
            _TempRowIndex += 1;
        }
    }

    /// <summary>
    /// Populates the grid with properties of both the team.
    /// </summary>
    /// <param name="Cells">Matrix.</param>
    /// <param name="Object">Object to be spawned.</param>
    /// <param name="Parent">Parent.</param>
    /// <param name="Index">Index.</param>
    private void PopulateGrid(List<GridCell> Cells, CellProperties Object, Transform Parent, int Index)
    {
        // Find returns null when no cell matches the saved row and column, so an out-of-grid unit
        // throws here.
        Cells.Find(i => i.Cell_Grid.ColumnIndex == Object.ColumnIndex
            && i.Cell_Grid.RowIndex == Object.RowIndex).SpawnObject(Index, Object.ObjPrefab, Parent, Object.HP);
    }

    /// <summary>
    /// Removes the character or AI from the grid system. So that only live objects are being tracked.
    /// </summary>
    /// <param name="row">Row of Dead Object.</param>
    /// <param name="column">Column of Dead Object.</param>
    /// <param name="team">Team.</param>
    public void RemoveFromGrid(int row, int column, Teams team)
    {
        switch (team)
        {
            case Teams.TEAM_A:
                // Removing the Find result does nothing when no entry matches, for example on a
                // repeat death report.
                TeamA.Remove(TeamA.Find(i => i.RowIndex == row && i.ColumnIndex == column));
                break;
            case Teams.TEAM_B:
                TeamB.Remove(TeamB.Find(i => i.RowIndex == row && i.ColumnIndex == column));
                break;
        }
        // The count is checked after the removal, so the last death of a side triggers the end
        // screen.
        CheckBattleStatus(team);
        UpdateUIElements();
    }

    private void UpdateUIElements()
    {
        TeamAQuantity.text = TeamA.Count.ToString();
        TeamBQuantity.text = TeamB.Count.ToString();
    }

    /// <summary>
    /// Checks the battle status. Whether game is over.
    /// </summary>
    /// <param name="team">Team.</param>
    private void CheckBattleStatus(Teams team)
    {
        StartCoroutine(CheckBattle(team));
    }

    /// <summary>
    /// Determines whether there are more characters or AI in the list.
    /// </summary>
    /// <returns><c>true</c> if this instance is last character the specified team; otherwise, <c>false</c>.</returns>
    /// <param name="team">Team.</param>
    public bool IsLastCharacter(Teams team)
    {
        switch (team)
        {
            case Teams.TEAM_A:
                if(TeamA.Count == 0)
                {
                    // LastState is never reset, so once it becomes true every later call returns
                    // true.
                    LastState = true;
                }
                break;
            case Teams.TEAM_B:
                if (TeamB.Count == 0)
                {
                    LastState = true;
                }
                break;
        }
        return LastState;
    }

    /// <summary>
    /// Checks the status of the battle. Verifies whether there are more characters 
    /// or AI left and depending on the result gives out proper screen lay outs.
    /// </summary>
    /// <returns>The battle.</returns>
    /// <param name="team">Team.</param>
    IEnumerator CheckBattle(Teams team)
    {
        // The count is read at the death, so only the death that empties a side ends the battle
        // (once); the one-second wait then delays the end screen.
        if ((team == Teams.TEAM_A ? TeamA : TeamB).Count != 0) yield break;
        yield return new WaitForSeconds(1.0f);
        // A side emptied within that second, after the other, changes nothing.
        if (StatusPanel.activeSelf) yield break;
        switch (team)
        {
            case Teams.TEAM_A:
                if (TeamA.Count == 0)
                {
                    StatusPanel.SetActive(true);
                    if(GameManager.Instance.Sandbox)
                    {
                        StatusMessage.text = "TEAM BLUE | VICTORY";
                        StartCoroutine(EndSandbox());
                    }
                    else
                    {
                        StatusMessage.text = "DEFEAT";
                        StartCoroutine(LooseSinglePlayer());
                    }
                }
                break;
            case Teams.TEAM_B:
                if(TeamB.Count == 0)
                {
                    StatusPanel.SetActive(true);
                    if (GameManager.Instance.Sandbox)
                    {
                        StatusMessage.text = "TEAM RED | VICTORY";
                        StartCoroutine(EndSandbox());
                    }
                    else
                    {
                        // Rewards are taken from surviving TeamA entries, so only units still
                        // alive pay out.
                        CalculateBonusReward();
                        StatusMessage.text = "VICTORY";
                        StartCoroutine(EndSinglePlayer());
                    }
                }
                break;
        }
    }
        
     private IEnumerator EndSandbox()
    {
        yield return new WaitForSeconds(3.0f);
        // Back to placement, by its build index.
        SceneManager.LoadScene((int)Scenes.Placement);
    }

    private IEnumerator EndSinglePlayer()
    {
        yield return new WaitForSeconds(1.5f);
        // TaskComplete runs only when the level has objectives.
        if (GameManager.Instance.Objectives != 0)
        {
            GameManager.Instance.TaskComplete();
        }
    }

    private IEnumerator LooseSinglePlayer()
    {
        yield return new WaitForSeconds(1.5f);
        // GameStatus "Loose" keeps GameLoose from running twice.
        if (GameManager.Instance.GameStatus != "Loose")
        {
            GameManager.Instance.GameLoose(0);
        }
    }

    /// <summary>
    /// Calculates the bonus reward.
    /// </summary>
    private void CalculateBonusReward()
    {
        for(int _inc = 0; _inc < TeamA.Count; _inc++)
        {
            // The totals are fields and are never reset, so a second call in the same scene adds
            // on top.
            CoinsReward += TeamA[_inc].Price;
            XPReward += TeamA[_inc].RewardXP;
        }

        BonusCoins.text = CoinsReward.ToString();
        BonusXP.text = XPReward.ToString();
        SaveData.Instance.Coins += CoinsReward;
        MetaData.Instance.AddXp(XPReward);
    }

    void Start()
    {
        // Grids must exist before PopulateGrid searches their cells.
        GenerateGrid(TeamA_T, true);
        GenerateGrid(TeamB_T, false);
        PlayerName.text = SaveData.Instance.PlayerName;

        if (GameManager.Instance.SessionStatus == 1)
        {
            // Copies of the lists, so removals during battle leave GameManager's teams unchanged.
            TeamA = new List<CellProperties>(GameManager.Instance.TeamA);
            TeamB = new List<CellProperties>(GameManager.Instance.TeamB);

            for (int _inc = 0; _inc < TeamA.Count; _inc++)
            {
                // The loop index becomes the unit ID used by BattleManager to match units.
                PopulateGrid(TeamACells, TeamA[_inc], TeamA_Parent, _inc);
            }
            for (int _inc = 0; _inc < TeamB.Count; _inc++)
            {
                PopulateGrid(TeamBCells, TeamB[_inc], TeamB_Parent, _inc);
            }
        }
        UpdateUIElements();
    }
}
