using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Drives the battle-setup screen: builds both placement grids, fills the roster panel for the
/// current side, and tracks placed units, block counts and coins. Only team A placements cost or
/// refund coins.
/// </summary>
public class BattlePlacement : MonoBehaviour {
    [Header("Teams")]
    public Teams CurrentTeam;                                                   /* FACTION TO BE ASSIGNED */
    public Button TeamAButton;                                                  /* BUTTON TO ASSIGN CHARACTER TO A GRID CELL //FACTION1 */
    public Button TeamBButton;                                                  /* BUTTON TO ASSIGN CHARACTER TO A GRID CELL //FACTION2 */

    [Header("UI Grid")]
    public int Rows;                                                            /* NUMBER OF ROWS */
    public int Columns;                                                         /* NUMBER OF COLUMNS */
    public GameObject UICell;                                                   /* GAMEOBJECT HOLDER FOR THE GRIDLAYOUT TO INSTANTIATE */
    public Sprite GridASprite;                                                  /* VISUAL IDENTIFIER OF FACTION 1 */
    public Sprite GridBSprite;                                                  /* VISUAL IDENTIFIER OF FACTION 2 */
    public GameObject OutlineObject;                                            /* OBJECT USED TO MARK THE SLECTED CHARACTER IN THE INVENTORY */

    [Header("Grid A")]
    public Transform GridA;                                                     /* GRID CONTAINER FOR FACTION 1 */
    /// <summary>
    /// Incremented and decremented by AddToTeam and RemoveFromTeam, reset by ClearGrid; compared
    /// against TotalBlocks to cap placements.
    /// </summary>
    public int GridA_Blocks;                                                    /* QUANTITY OF THE UNIT OF FACTION 1 DROPPED IN THE GRID */

    [Header("Grid B")]
    public Transform GridB;                                                     /* GRID CONTAINER FOR FACTION 2 */
    public int GridB_Blocks;                                                    /* QUANTITY OF THE UNIT OF FACTION 2 DROPPED IN THE GRID */

    [Header("Characters")]
    public GameObject CharacterButton;                                          /* CHARACTER BUTTON */

    [Header("Orcs")]
    public Transform OrcsPanel;                                                 /* PANEL CONTAINER FOR THE ORCS CHARACTERS */

    [Header("Interface")]
    public GameObject SandBoxMode;                                              /* PANEL FOR THE SANDBOX MODE */
    public GameObject LevelsMode;                                               /* PANEL FOR THE LEVELS MODE */
    public Text GridBlocksAmount;                                               /* UI TEXT WHICH INDICATES THE AMOUNT PLACED */
    public Text CoinsAmount;                                                    /* UNITS AVAILABBLE */
    public Text CoinsAmountInfinite;                                            /* BADGE FOR THE SAND BOX MODE */
    public Button PlayButton;                                                   /* PLAY BUTTON */

    public AudioClip AddtoTeam;                                                 /* SOUND ON ADDING A CHARACTER TO THE GRID */
    public AudioClip RemovefromTeam;                                            /* SOUND ON REMOVING A CHARACTER FROM THE GRID */
    private LevelCreator Levels;
    private AudioSource Audio;
    //Current grid states of team A
    public List<CellProperties> TeamA = new List<CellProperties>();        /* LIST OF CHARACTER UNITS OF FACTION 1 */
    public List<CellProperties> TeamB = new List<CellProperties>();        /* LIST OF CHARACTER UNITS OF FACTION 2 */

    public List<UIGridCell> GridA_Cells = new List<UIGridCell>();          /* LIST OF CELLS IN THE GRID FOR FACTION 1 */
    public List<UIGridCell> GridB_Cells = new List<UIGridCell>();          /* LIST OF CELLS IN THE GRID FOR FACTION 2*/

    /// <summary>
    /// Holds the last CheckGridValue result; if CurrentTeam matches neither case, the previous
    /// result is returned.
    /// </summary>
    private bool state;

    /// <summary>
    /// Overwritten in InitializeUI: 999999999 in sandbox, otherwise the saved coin balance.
    /// </summary>
    public int TempCoins = 100000;
    /// <summary>
    /// Overwritten in InitializeUI: Rows * Columns in sandbox (for example 5 x 4 = 20), otherwise
    /// the level's MaxAllowedUnits.
    /// </summary>
    public int TotalBlocks = 100; 
    /// <summary>
    /// SwitchTeam runs here before InitializeUI, so the roster and team A grid are visible from the
    /// start; Audio is fetched afterwards, so nothing in SwitchTeam may play a sound.
    /// </summary>
    void Awake() {
        SwitchTeam("TeamA");
        Audio = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Placement starts once every Awake has run.
    /// </summary>
    void Start() {
        InitializeUI();
    }
    /// <summary>
    /// PlayButton handler: hands the placed teams to the grid battle (in level mode team B is the
    /// level's) and loads it.
    /// </summary>
    public void Play() {
        GameManager.Instance.TeamA = TeamA;
        GameManager.Instance.TeamB = GameManager.Instance.Sandbox ? TeamB : Levels.GameLevels[GameManager.Instance.CurrentLevel - 1].TeamB;
        GameManager.Instance.SessionStatus = 1;
        SceneManager.LoadScene(Scenes.Battlefield.ToString());
    }
    /// <summary>
    /// Must run once before placement starts: it creates the cells and sets TempCoins and
    /// TotalBlocks. Calling it again would add a second set of cells to both grids and lists.
    /// </summary>
    public void InitializeUI() {

        Levels = FindObjectOfType<LevelCreator>();
        //Instantiating Grids 
        GenerateUIGrid(GridA, 1);
        GenerateUIGrid(GridB, 2);
        //Grid mode setup settings
        if (GameManager.Instance.Sandbox) {
            // Sandbox always reports level 1, whatever level was selected before.
            GameManager.Instance.CurrentLevel = 1;
            TempCoins = 999999999;
            TotalBlocks = Rows * Columns;
            SandBoxMode.SetActive(true);
            LevelsMode.SetActive(false);
        } else {
            TempCoins = SaveData.Instance.Coins;
            // CurrentLevel is 1-based, so level 1 reads GameLevels[0]; a level of 0 or above the
            // list length throws.
            TotalBlocks = Levels.GameLevels[GameManager.Instance.CurrentLevel - 1].MaxAllowedUnits;
            SandBoxMode.SetActive(false);
            LevelsMode.SetActive(true);
        }
        //Setup contoller A status text
        TeamAButton.GetComponentInChildren<Text>().text = SaveData.Instance.PlayerName;
        //Update UI information
        UpdateInterface();
    }

    /// <summary>
    /// Switches the team.<!--Switch functionality between the armours-->
    /// </summary>
    /// <param name="Team">Team.</param>
    public void SwitchTeam(string Team) {
        /*Clear inventory on changing teams since they will have different armours*/
        ClearCharacterPanel();

        // Any other string leaves CurrentTeam, the grids and the buttons unchanged, and the roster
        // stays empty after the clear above.
        switch (Team) {

            case "TeamA":
                // The active side's button is disabled so only the other side can be switched to.
                TeamAButton.interactable = false;
                TeamBButton.interactable = true;
                GridA.gameObject.SetActive(true);
                GridB.gameObject.SetActive(false);
                CurrentTeam = Teams.TEAM_A;
                // Both sides use the same selected army; values other than 0, 1 and 2 leave the
                // roster empty.
                switch (GameManager.Instance.SelectedArmy) {
                case 0:
                    // OrcsPanel is the roster container for every army, not only orcs.
                    GenerateCharacterPanel(OrcsPanel, "TeamA", MetaData.Instance.Orcs);
                    break;

                case 1:
                    GenerateCharacterPanel(OrcsPanel, "TeamA", MetaData.Instance.Knights);
                    break;

                case 2:
                    GenerateCharacterPanel(OrcsPanel, "TeamA", MetaData.Instance.Skeletons);
                    break;
                        
                }
                break;

            case "TeamB":
                TeamAButton.interactable = true;
                TeamBButton.interactable = false;
                GridA.gameObject.SetActive(false);
                GridB.gameObject.SetActive(true);
                CurrentTeam = Teams.TEAM_B;
                switch (GameManager.Instance.SelectedArmy) {
                    case 0:
                        GenerateCharacterPanel(OrcsPanel, "TeamB", MetaData.Instance.Orcs);
                        break;

                    case 1:
                        GenerateCharacterPanel(OrcsPanel, "TeamB", MetaData.Instance.Knights);
                        break;

                    case 2:
                        GenerateCharacterPanel(OrcsPanel, "TeamB", MetaData.Instance.Skeletons);
                        break;

                }
                break;
        }

        // Refreshes the Play button and the block counter for the newly active side.
        UpdateInterface();

    }
    /// <summary>  
    /// Checking blocks place holders for the characters  
    /// </summary> 
    public bool CheckGridValue() {

        switch (CurrentTeam) {

            case Teams.TEAM_A:
                state = CheckValue(GridA_Blocks);
                break;
            case Teams.TEAM_B:
                state = CheckValue(GridB_Blocks);
                break;
        }
        return state;
    }

    /// <summary>        
    /// Checking character units in Grids , in order to enable the play button on the UI
    /// </summary>
    public void CheckTroops() {

        // Sandbox needs both sides filled because the player places team B too; in level mode only
        // team A is required.
        if (GameManager.Instance.Sandbox) { /* Sandbox check */

            if (TeamA.Count > 0 && TeamB.Count > 0) { /* At least one character placed in each team */
                PlayButton.interactable = true;
            } else {
                PlayButton.interactable = false;
            }

        } else if (TeamA.Count > 0) {               /* For the level mode, only team A needs at least 1 unit placed */
            PlayButton.interactable = true;
        } else {
            PlayButton.interactable = false;
        }

    }
    /// <summary>        
    /// CheckValue function to control the amount. Max value equal to the TotalBlocks
    /// </summary>    
    private bool CheckValue(int amount) {

        if (amount == TotalBlocks) {

            return false;

        }
        return true;

    }
    /// <summary>        
    /// CheckCoinAmount function to check that we have enough coins for dropping the units.
    /// </summary>    
    public bool CheckCoinAmount(int amount) {
        // A price equal to the remaining balance is allowed, leaving 0 coins.
        if (TempCoins >= amount) {

            return true;

        }
        return false;
    }
    /// <summary>        
    /// AddToTeam function for adding a character the the team List. <!- Enables audio mode for dropping -! /
    /// </summary>    
    public void AddToTeam(CellProperties Item) {
        // Audio is set in Awake, so this must not be called before Awake has run.
        Audio.PlayOneShot(AddtoTeam);

        switch (CurrentTeam) {
            case Teams.TEAM_A:
                TeamA.Add(Item);
                GridA_Blocks++;
                TempCoins -= Item.Price;

                break;

            case Teams.TEAM_B:
                TeamB.Add(Item);
                GridB_Blocks++;
                break;
        }

        UpdateInterface();
    }
    /// <summary>        
    /// RemoveFromTeam function for removing a character from a team list. <!- Enables audio mode for removing -! /
    /// </summary>    
    public void RemoveFromTeam(CellProperties Item) {
        // Removal matches on row and column, not reference, so the stored entry with the same
        // position is removed.
        Audio.PlayOneShot(RemovefromTeam);

        switch (CurrentTeam) {
            case Teams.TEAM_A:
                TeamA.Remove(TeamA.Find(i => i.ColumnIndex == Item.ColumnIndex && i.RowIndex == Item.RowIndex));
                GridA_Blocks--;
                // Refund mirrors the deduction in AddToTeam and happens only for team A.
                TempCoins += Item.Price;

                break;
            case Teams.TEAM_B:
                TeamB.Remove(TeamB.Find(i => i.ColumnIndex == Item.ColumnIndex && i.RowIndex == Item.RowIndex));
                GridB_Blocks--;
                break;
        }

        UpdateInterface();
    }
    /// <summary>        
    /// ClearGrid function for emptying grid and all the characters inside it. In case of returning some gold back for faction A.
    /// </summary>    
    public void ClearGrid() {

        switch (CurrentTeam) {
            case Teams.TEAM_A:
                for (int i = 0; i < GridA_Cells.Count; i++) {
                    GridA_Cells[i].ClearCell();
                    GridA_Blocks = 0;
                    TeamA.Clear();
                    // Releases the list's backing storage, as the inline note says.
                    TeamA.TrimExcess();                                          /* Reclaiming memory */
                }
                break;

            case Teams.TEAM_B:
                for (int i = 0; i < GridB_Cells.Count; i++) {
                    GridB_Cells[i].ClearCell();
                    GridB_Blocks = 0;
                    TeamB.Clear();
                    TeamB.TrimExcess();
                }
                break;
        }

        UpdateInterface();
    }

    /// <summary>        
    /// UpdateInterface function to keep the UI updated according to the changes done.
    /// </summary>    
    private void UpdateInterface() {

        CheckTroops();

        switch (CurrentTeam) {
            case Teams.TEAM_A:
                GridBlocksAmount.text = GridA_Blocks + " / " + TotalBlocks;
                break;

            case Teams.TEAM_B:
                GridBlocksAmount.text = GridB_Blocks + " / " + TotalBlocks;
                break;
        }

        if (GameManager.Instance.Sandbox) {
            CoinsAmount.gameObject.SetActive(false);
            CoinsAmountInfinite.gameObject.SetActive(true);
        } else {
            CoinsAmount.gameObject.SetActive(true);
            CoinsAmountInfinite.gameObject.SetActive(false);
            CoinsAmount.text = TempCoins.ToString();
        }

    }
    /// <summary>        
    /// GenerateUIGrid function to generate the Grid objects according to the Rows and Columns given
    /// </summary>    
    private void GenerateUIGrid(Transform Parent, int GridIndex) {

        // Setting the constraint to Columns makes the layout wrap after each row, so cell (i, j)
        // appears at row i, column j.
        Parent.GetComponent<GridLayoutGroup>().constraintCount = Columns;
        for (int i = 0; i < Rows; i++) {
            for (int j = 0; j < Columns; j++) {
                // Cells are created row by row, so list index = row * Columns + column; for
                // example with 4 columns, cell (2, 1) is at index 9.
                GameObject GO = Instantiate(UICell, Parent.transform.position, Quaternion.identity);
                GO.transform.SetParent(Parent);
                // SetParent keeps world scale by default, so the scale is reset to 1 to match the
                // canvas.
                GO.transform.localScale = new Vector3(1f, 1f, 1f);
                GO.GetComponent<UIGridCell>().CacheMatrix(i, j);
                switch (GridIndex) {
                    case 1:
                        GO.GetComponent<Image>().sprite = GridASprite;
                        GridA_Cells.Add(GO.GetComponent<UIGridCell>());
                        break;
                    case 2:
                        GO.GetComponent<Image>().sprite = GridBSprite;
                        GridB_Cells.Add(GO.GetComponent<UIGridCell>());
                        break;
                }
            }
        }
    }
    /// <summary>        
    /// Generate character Panel for each army
    /// </summary>
    private void GenerateCharacterPanel(Transform Parent, string TeamIdentifier, List<CharactersMeta> Characters) {
        // One button per roster entry, in list order; an empty list yields an empty panel.
        for (int i = 0; i < Characters.Count; i++) {
            GameObject GO = Instantiate(CharacterButton, Parent.position, Quaternion.identity);
            GO.transform.SetParent(Parent);                                                  /*set panel as parent */
            GO.transform.localScale = new Vector3(1f, 1f, 1f);
            AssignCharacterProperties(Characters[i], GO.GetComponent<CharacterButton>(), TeamIdentifier);
        }
    }
    /// <summary>        
    /// setting up the inventory's character inspector properties function
    /// </summary>
    private void AssignCharacterProperties(CharactersMeta Character, CharacterButton Button, string TeamIdentifier) {

        Button.CharacterProperties.Index = Character.Index;
        Button.CharacterProperties.Name = Character.Name;
        Button.CharacterProperties.Price = Character.Price;
        Button.CharacterProperties.HP = Character.HP;
        Button.CharacterProperties.RewardXP = Character.RewardXP;
        Button.CharacterProperties.IconA = Character.IconA;
        Button.CharacterProperties.IconB = Character.IconB;
        Button.CharacterProperties.Prefab = Character.Prefab;
        Button.CharacterProperties.RequiredRank = Character.RequiredRank;
        Button.SetButtonProperties(TeamIdentifier);

    }
    /// <summary>        
    /// ClearCharacterPanel function for wiping the selection and destroying the current inventory. <!- Used when swithching between armies -! /
    /// </summary>    
    private void ClearCharacterPanel() {

        // Clearing the selected prefab stops cell clicks from placing a unit picked from the
        // previous roster.
        MetaData.Instance.TempCharacter.ObjPrefab = null;
        // The outline is detached first because it may be a child of a roster button that is about
        // to be destroyed.
        OutlineObject.transform.SetParent(null);
        OutlineObject.SetActive(false);

        // Destroy is deferred to the end of the frame, so iterating the children while destroying
        // them is allowed.
        foreach (Transform t in OrcsPanel.transform) {
            Destroy(t.gameObject);
        }

    }


}
