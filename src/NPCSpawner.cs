/*
 * Lets the player place and remove units with the mouse before a battle starts, and keeps each
 * team's price label and "hired/total" members label in step. Update casts a ray from the cursor
 * and, depending on the placing mode and the add/remove toggle, calls a cell or plane placing or
 * removal method. That method creates or removes the unit, moves the team's counter and calls an
 * UpdateGUI overload, which reads its numbers back out of the label text. Sandbox mode builds both
 * teams and tallies cost upward; otherwise only Team A is placed, within per-level cash and unit
 * caps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class NPCSpawner: MonoBehaviour
{
    /// <summary>
    /// PerCell snaps each unit to a cell that holds one unit; OnePlane places it at the exact
    /// clicked point.
    /// </summary>
    public PlacingType Placing;

    [Header("Team A Attributes")]
    public Transform TeamAObjects;
    /// <summary>
    /// Team A's unit cap in sandbox mode, also written as the total when the sandbox labels are
    /// reset.
    /// </summary>
    public int sandboxNumberTeamA;

    //Counter for per cell placing
    private int countA;

    /// <summary>
    /// Must hold a plain integer, since every UpdateGUI overload parses it: remaining cash in
    /// campaign mode, a running total of unit prices in sandbox mode.
    /// </summary>
    public Text TeamA_Price;
    /// <summary>
    /// Expected as "hired/total", e.g. "3/10"; splitting on non-digit runs puts hired at index 0
    /// and total at index 1, so a leading non-digit leaves index 0 empty and parsing throws.
    /// </summary>
    public Text TeamA_Members;
    public GameObject FullPanel;

    [Header("Team B Attributes")]
    public Transform TeamBObjects;
    public int sandboxNumberTeamB;
    /// <summary>
    /// Only raised in sandbox mode, because campaign placing returns before any Team B unit is
    /// made.
    /// </summary>
    private int countB;

    public Text TeamB_Price;
    public Text TeamB_Members;

    /// <summary>
    /// Passed to Physics.Raycast as its layer mask, so the mouse ray can only hit layers included
    /// in it.
    /// </summary>
    [Header("Ignore Layer")]
    public LayerMask Mask;

    [Header("Levels Attributes")]
    public int[] LevelSpawnNumber;
    /// <summary>
    /// Both level arrays are indexed by CurrentLevel - 1, so level 1 reads index 0, and each
    /// playable level needs an entry in both.
    /// </summary>
    public int[] LevelCash;

    //Enabling add & remove based on bools
    private bool CanAdd=true;
    /// <summary>
    /// When false, Update skips all mouse handling; ToggleUI flips it.
    /// </summary>
    private bool UsingUI=true;

    //Images
    public Image AddRemoveButton;
    /// <summary>
    /// Place is shown while CanAdd is false and Remove while it is true, so the button shows the
    /// mode a press switches to.
    /// </summary>
    public Sprite Place;
    public Sprite Remove;

    /// <summary>
    /// Assigned in Start, so a lookup made before this Start runs does not find this spawner.
    /// </summary>
    public static NPCSpawner Instance;
    private UpdateGUIType UpdateType;
    public enum PlacingType { OnePlane, PerCell };
    private bool check;
    Ray ray;

    #region Button Click Functionalities

    /// <summary>
    /// CanAdd decides whether Update calls the placing or the removal methods.
    /// </summary>
    public void ToggleAdd()
    {
        if (CanAdd)//remove/change to place
        {
            AddRemoveButton.sprite = Place;
            CanAdd = false;

        }
        else //place/change to remove
        {
            AddRemoveButton.sprite = Remove;
            CanAdd = true;
        }
    }

    public void ToggleUI()
    {
        if (UsingUI)
        {
            UsingUI = false;
        }
        else
        {
            UsingUI = true;
        }
    }

    #endregion

    private void Start()
    {
        // Every placing method returns early while this is null, so nothing is placed until a
        // prefab is chosen again.
        GameManager.Instance.Prefab_to_Instantiate = null;
        Instance = this;

        // Sandbox starts both teams at price 0 and members 0/cap; campaign sets only Team A's
        // labels, e.g. level 2 with LevelCash[1] = 200 and LevelSpawnNumber[1] = 5 gives "200" and
        // "0/5".
        if (GameManager.Instance.Sandbox)
        {
            UpdateGUI(TeamA_Price,TeamA_Members,Team.TeamA);
            UpdateGUI(TeamB_Price, TeamB_Members, Team.TeamB);
        }else
            UpdateGUI(TeamA_Price, TeamA_Members, LevelCash[GameManager.Instance.CurrentLevel - 1], LevelSpawnNumber[GameManager.Instance.CurrentLevel - 1]);
    }

    void Update()
    {
        // GetMouseButton reports a held button, so the chosen method runs every frame while it is
        // down; cell placing is then limited by occupancy, plane placing only by the count and
        // cash checks.
        if(!GameManager.Instance.BattleStarted)
        if (UsingUI)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity,Mask))
            {
                if (Input.GetMouseButton(0))
                {
                    if (CanAdd)
                    {
                        Debug.DrawLine(ray.origin, hit.point, Color.red);
                        if (Placing == PlacingType.OnePlane)
                        {
                            OnPlanePlacing(hit);
                        }
                        else if (Placing == PlacingType.PerCell)
                        {
                            OnCellPlacing(hit);
                        }
                    }
                    else if (!CanAdd)
                    {
                        if (Placing == PlacingType.OnePlane)
                        {
                            OnPlaneRemoval(hit);
                        }
                        else if (Placing == PlacingType.PerCell)
                        {
                            OnCellRemoval(hit);
                        }                        
                    }
                }
            }
        }
    }

    private void OnCellPlacing(RaycastHit hit)
    {
        #region TeamA NPC Placing

        // Layer 5 is Unity's default UI layer and plane removal treats layer 10 as a Team A unit,
        // so units and UI are skipped; any other TeamA-tagged collider reaching the occupancy
        // check must carry CellInfo or it throws.
        if (hit.collider.CompareTag("TeamA") && hit.collider.gameObject.layer!=10 && hit.collider.gameObject.layer != 5 && !hit.collider.gameObject.GetComponent<CellInfo>().GetBoolOccupied())
        {
            if (GameManager.Instance.Prefab_to_Instantiate != null)
            {
                if (GameManager.Instance.Sandbox)
                {
                    if (countA >= sandboxNumberTeamA)
                        return;
                }
                else
                {
                    // Campaign placing needs room under the level cap and cash that is positive
                    // and at least PriceOfObjectToInstantiate; e.g. a label of "50" returns for a
                    // price of 60 and places for 30.
                    if (countA >= LevelSpawnNumber[GameManager.Instance.CurrentLevel - 1] || int.Parse(TeamA_Price.text) <= 0 || int.Parse(TeamA_Price.text) < GameManager.Instance.PriceOfObjectToInstantiate)
                        return;
                }
                GameManager.Instance.isPlacing = true;
                // The unit goes to the cell's own position rather than the hit point and is turned
                // 180 degrees about Y, while Team B units keep no rotation, so the two sides face
                // each other.
                GameObject Character = Instantiate(GameManager.Instance.Prefab_to_Instantiate, hit.transform.position, Quaternion.Euler(new Vector3(0, -180, 0)));
                // Recording the occupant lets cell removal find the unit and refund it later.
                hit.collider.gameObject.GetComponent<CellInfo>().SetBoolOccupied(true);
                hit.collider.gameObject.GetComponent<CellInfo>().SetObjectOccupied(Character);
                Character.transform.SetParent(TeamAObjects);
                countA++;

                if (GameManager.Instance.Sandbox)
                {
                    // Sandbox adds the price to the running total and campaign subtracts it from
                    // cash; both raise the hired count, e.g. campaign "100" and "2/5" with
                    // CoinsPrice 30 become "70" and "3/5".
                    UpdateGUI(TeamA_Price, TeamA_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                }
                else
                {
                    UpdateGUI(TeamA_Price, TeamA_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                }

                // Every NPCBehaviour under the unit gets the team, while AssignCharacterProperties
                // sets stats only on the root's.
                foreach (NPCBehaviour npc in Character.GetComponentsInChildren<NPCBehaviour>()) npc.Team = NPCTeams.TeamA;

                AssignCharacterProperties(Character);
            }
        }
        #endregion

        #region TeamB NPC Placing

        else if ((hit.collider.CompareTag("TeamB") && hit.collider.gameObject.layer != 11 && hit.collider.gameObject.layer != 5 && !hit.collider.gameObject.GetComponent<CellInfo>().GetBoolOccupied()))
        {
            if (GameManager.Instance.Prefab_to_Instantiate != null)
            {
                // Outside sandbox mode Team B cannot be placed at all.
                if (GameManager.Instance.Sandbox)
                {
                    if (countB >= sandboxNumberTeamB)
                        return;
                }
                else
                    return;

                GameManager.Instance.isPlacing = true;

                GameObject Character = Instantiate(GameManager.Instance.Prefab_to_Instantiate, hit.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
                hit.collider.gameObject.GetComponent<CellInfo>().SetBoolOccupied(true);
                hit.collider.gameObject.GetComponent<CellInfo>().SetObjectOccupied(Character);
                Character.transform.SetParent(TeamBObjects);
                countB++;
                UpdateGUI(TeamB_Price, TeamB_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                foreach (NPCBehaviour npc in Character.GetComponentsInChildren<NPCBehaviour>()) npc.Team = NPCTeams.TeamB;

                AssignCharacterProperties(Character);
            }
        }
        #endregion
    }
    private void OnCellRemoval(RaycastHit hit)
    {
        if (GameManager.Instance.Sandbox)
        {
            if (hit.collider.gameObject.tag == "TeamA")
            {
                CellInfo cell = hit.collider.gameObject.GetComponent<CellInfo>();
                if (cell.GetObjectOccupied() != null)
                {
                    countA--;
                    // The meta is read before RemoveNPC because it needs this unit's ids; clearing
                    // the cell afterwards lets it take a new unit.
                    NPCBehaviour character = cell.GetObjectOccupied().GetComponent<NPCBehaviour>();
                    CharacterMeta Meta = GameMeta.GetCharacterMeta(character.CharacterId, character.UpgradeId);
                    // In sandbox, Decrement lowers the cost total and the hired count.
                    UpdateGUI(TeamA_Price, TeamA_Members, Meta, UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                    character.RemoveNPC();
                    cell.SetBoolOccupied(false);
                    cell.SetObjectOccupied(null);
                }
            }
            else if (hit.collider.gameObject.tag == "TeamB")
            {
                CellInfo cell = hit.collider.gameObject.GetComponent<CellInfo>();
                if (cell.GetObjectOccupied() != null)
                {
                    countB--;
                    NPCBehaviour character = cell.GetObjectOccupied().GetComponent<NPCBehaviour>();
                    CharacterMeta Meta = GameMeta.GetCharacterMeta(character.CharacterId, character.UpgradeId);
                    UpdateGUI(TeamB_Price, TeamB_Members, Meta, UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                    character.RemoveNPC();
                    cell.SetBoolOccupied(false);
                    cell.SetObjectOccupied(null);
                }
            }
        }
        else
        {
            // Campaign removal covers only Team A and uses Increment, which there refunds the
            // price to cash and lowers the hired count.
            if (hit.collider.gameObject.tag == "TeamA")
            {
                CellInfo cell = hit.collider.gameObject.GetComponent<CellInfo>();
                if (cell.GetObjectOccupied() != null)
                {
                    countA--;
                    NPCBehaviour character = cell.GetObjectOccupied().GetComponent<NPCBehaviour>();
                    CharacterMeta Meta = GameMeta.GetCharacterMeta(character.CharacterId, character.UpgradeId);
                    UpdateGUI(TeamA_Price, TeamA_Members, Meta, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                    character.RemoveNPC();
                    cell.SetBoolOccupied(false);
                    cell.SetObjectOccupied(null);
                }
            }
        }
    }

    private void OnPlanePlacing(RaycastHit hit)
    {
        #region TeamA Plane Placing

        // Plane placing also needs GameManager's PlacingTeam to name the clicked side, and has no
        // occupancy check, so units can overlap.
        if (hit.collider.CompareTag("TeamA") && hit.collider.gameObject.layer != 10 && GameManager.Instance.PlacingTeam.ToString() == "TeamA" && hit.collider.gameObject.layer!=5)
        {
            if (GameManager.Instance.Prefab_to_Instantiate != null)
            {
                if (GameManager.Instance.Sandbox)
                {
                    if (countA >= sandboxNumberTeamA)
                        return;
                }
                else
                {
                    // Same campaign limits as cell placing, but compared against the selected
                    // meta's CoinsPrice.
                    if (countA >= LevelSpawnNumber[GameManager.Instance.CurrentLevel - 1] || int.Parse(TeamA_Price.text) <= 0 || int.Parse(TeamA_Price.text) < GameManager.Instance.MetaOfPlayer.CharacterAttributes.CoinsPrice)
                        return;
                }

                GameManager.Instance.isPlacing = true;

                GameObject Character = Instantiate(GameManager.Instance.Prefab_to_Instantiate, hit.point, Quaternion.Euler(new Vector3(0, -180, 0)));
                Character.transform.SetParent(TeamAObjects);
                countA++;

                if (GameManager.Instance.Sandbox)
                {
                    UpdateGUI(TeamA_Price, TeamA_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                }
                else
                {
                    UpdateGUI(TeamA_Price, TeamA_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Decrement, GameManager.Instance.Sandbox);

                }
                foreach (NPCBehaviour npc in Character.GetComponentsInChildren<NPCBehaviour>()) npc.Team = NPCTeams.TeamA;

                AssignCharacterProperties(Character);
            }
        }
        #endregion

        #region TeamB Plane Placing

        else if (hit.collider.CompareTag("TeamB") && hit.collider.gameObject.layer != 11 && GameManager.Instance.PlacingTeam.ToString() == "TeamB" && hit.collider.gameObject.layer != 5)
        {
            if (GameManager.Instance.Prefab_to_Instantiate != null)
            {
                if (GameManager.Instance.Sandbox) //Condition to only allow sandbox mode
                {
                    if (countB >= sandboxNumberTeamB)
                        return;
                }   else
                        return;


                GameManager.Instance.isPlacing = true;

                GameObject Character = Instantiate(GameManager.Instance.Prefab_to_Instantiate, hit.point, Quaternion.Euler(new Vector3(0, 0, 0)));
                Character.transform.SetParent(TeamBObjects);
                countB++;
                UpdateGUI(TeamB_Price, TeamB_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                foreach (NPCBehaviour npc in Character.GetComponentsInChildren<NPCBehaviour>()) npc.Team = NPCTeams.TeamB;

                AssignCharacterProperties(Character);
            }
        }
        #endregion
    }
    private void OnPlaneRemoval(RaycastHit hit)
    {
        // The refund uses the removed unit's meta, as the cell removal does.
        NPCBehaviour character = hit.transform.gameObject.GetComponent<NPCBehaviour>();
        // Layer 10 marks a Team A unit and 11 a Team B unit; a hit on any other layer changes
        // nothing.
        if (GameManager.Instance.Sandbox)
        {
            if (hit.collider.gameObject.layer == 10)
            {
                countA--;
                UpdateGUI(TeamA_Price, TeamA_Members, GameMeta.GetCharacterMeta(character.CharacterId, character.UpgradeId), UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                hit.transform.gameObject.GetComponent<NPCBehaviour>().RemoveNPC();
            }
            else if (hit.collider.gameObject.layer == 11)
            {
                countB--;
                UpdateGUI(TeamB_Price, TeamB_Members, GameMeta.GetCharacterMeta(character.CharacterId, character.UpgradeId), UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                hit.transform.gameObject.GetComponent<NPCBehaviour>().RemoveNPC();
            }
        }   //Sandbox Removal
        else
        {
            // Campaign removal only takes back Team A units, refunding their price through
            // Increment.
            if (hit.collider.gameObject.layer == 10)
            {
                countA--;
                UpdateGUI(TeamA_Price, TeamA_Members, GameMeta.GetCharacterMeta(character.CharacterId, character.UpgradeId), UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                hit.transform.gameObject.GetComponent<NPCBehaviour>().RemoveNPC();
            }      //Removing the unit once checking its team
        }
    }

    private void AssignCharacterProperties(GameObject Character)
    {
        // The prefab's root must carry NPCBehaviour and NPCMovement; stats come from the selected
        // meta, not from the unit's own id.
        NPCBehaviour character = Character.GetComponent<NPCBehaviour>();
        Character.name = GameManager.Instance.MetaOfPlayer.CharacterName;
        character.Health = GameManager.Instance.MetaOfPlayer.CharacterAttributes.Health;
        character.AttackRange = GameManager.Instance.MetaOfPlayer.CharacterAttributes.AttackRange;
        character.AttackDelay = GameManager.Instance.MetaOfPlayer.CharacterAttributes.AttackDelay;
        character.Damage = GameManager.Instance.MetaOfPlayer.CharacterAttributes.Damage;
        character.CharacterId = GameManager.Instance.characterId;
        // Scans every saved entry, so with repeated ids the last match wins, and with no match
        // UpgradeId keeps the prefab's value.
        for (int i = 0; i < SaveData.Instance.CharacterIDs.Count; i++)
        {
            if (SaveData.Instance.CharacterIDs[i].CharacterID == GameManager.Instance.characterId)
            {
                character.UpgradeId = SaveData.Instance.CharacterIDs[i].UpgradeID;
            }
        }
        NPCMovement NPCmovement = Character.GetComponent<NPCMovement>();
        NPCmovement.MoveSpeed = GameManager.Instance.MetaOfPlayer.CharacterAttributes.Speed;
    }
    /// <summary>
    /// In sandbox, either team reaching its cap turns placing off for both teams.
    /// </summary>
    void CheckCount()
    {
        if (GameManager.Instance.Sandbox)
        {
            if (countA >= sandboxNumberTeamA)
            {
                CanAdd = false;
            }
            if (countB >= sandboxNumberTeamB)
            {
                CanAdd = false;
            }
        }
    }
    /// <summary>
    /// Reads hired, total and cash back from the labels and writes new values, always keeping the
    /// total as it was.
    /// </summary>
    private void UpdateGUI(Text Price, Text TeamMembers, CharacterMeta MetaOfPlayer, UpdateGUIType GUIType, bool SandboxMode)
    {
        string[] values = Regex.Split(TeamMembers.text, @"\D+");
        int TotalMembers = int.Parse(values[1]);
        int TotalHired = int.Parse(values[0]);
        int TotalCash = int.Parse(Price.text);

        // In sandbox the hired count moves with GUIType, but in campaign it moves against it:
        // Decrement spends cash on one more unit, Increment refunds one fewer.
        if (SandboxMode)
        {
            if (GUIType == UpdateGUIType.Increment)
            {
                Price.text = (TotalCash + MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (TotalHired + 1) + "/" + TotalMembers;
            }
            else if (GUIType == UpdateGUIType.Decrement)
            {
                Price.text = (TotalCash - MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (TotalHired - 1) + "/" + TotalMembers;
            }
        }
        else
        {
            if (GUIType == UpdateGUIType.Increment)
            {
                Price.text = (TotalCash + MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (TotalHired - 1) + "/" + TotalMembers;
            }
            else if (GUIType == UpdateGUIType.Decrement)
            {
                Price.text = (TotalCash - MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (TotalHired + 1) + "/" + TotalMembers;
            }
        }
    }
    /// <summary>
    /// The sandbox branch writes the label again with the team's own total.
    /// </summary>
    private void UpdateGUI(Text Price, Text TeamMembers, UpdateGUIType GUIType)
    {
        string[] values = Regex.Split(TeamMembers.text, @"\D+");
        int TotalMembers = int.Parse(values[1]);
        int TotalHired = int.Parse(values[0]);
        int TotalCash = int.Parse(Price.text);

        // Only the hired count changes, e.g. Decrement on "4/6" writes "3/6"; the price label is
        // parsed but left alone.
        if (GUIType == UpdateGUIType.Increment)
        {
            TeamMembers.text = (TotalHired + 1) + "/" + TotalMembers;
        }
        else if (GUIType == UpdateGUIType.Decrement)
        {
            TeamMembers.text = (TotalHired - 1) + "/" + TotalMembers;
        }
        if (GameManager.Instance.Sandbox)
        {
            if (GUIType == UpdateGUIType.Increment)
            {
                TeamMembers.text = (TotalHired + 1) + "/" + TotalMembers;
            }
            else if (GUIType == UpdateGUIType.Decrement)
            {
                TeamMembers.text = (TotalHired - 1) + "/" + TotalMembers;
            }
        }
    }
    private void UpdateGUI(Text Price, Text TeamMembers, Team team)
    {
        string[] values = Regex.Split(TeamMembers.text, @"\D+");
        int TotalMembers = int.Parse(values[1]);
        int TotalHired = int.Parse(values[0]);
        int TotalCash = int.Parse(Price.text);

        // Outside sandbox both labels are left untouched, but they are still parsed first, so they
        // must still be in the expected form.
        if (GameManager.Instance.Sandbox)
        {
            Price.text = 0 + string.Empty;
            if (team == Team.TeamA)
            {
                TeamMembers.text = 0 + "/" + sandboxNumberTeamA;
            }
            else if (team == Team.TeamB)
            {
                TeamMembers.text = 0 + "/" + sandboxNumberTeamB;
            }
        }
    }
    /// <summary>
    /// Overwrites both labels with a fresh budget and an empty team; the old values it parses are
    /// not used.
    /// </summary>
    private void UpdateGUI(Text Price, Text TeamMembers, int totalAmount, int totalTeam)
    {
        string[] values = Regex.Split(TeamMembers.text, @"\D+");
        int TotalMembers = int.Parse(values[1]);
        int TotalHired = int.Parse(values[0]);
        int TotalCash = int.Parse(Price.text);

        Price.text = totalAmount + string.Empty;
        TeamMembers.text = 0 + "/" + totalTeam;
    }
    void UpdateGUI(Text Price, Text TeamMembers, int totalTeam)
    {
        string[] values = Regex.Split(TeamMembers.text, @"\D+");
        int TotalMembers = int.Parse(values[1]);
        int TotalHired = int.Parse(values[0]);

        // In campaign the count is shown as both hired and total, e.g. 4 gives "4/4", and Team B's
        // price label is set from placedAmount whichever labels were passed; in sandbox the total
        // is Team B's cap.
        if (!GameManager.Instance.Sandbox)
        {
            TeamMembers.text = totalTeam + "/" + totalTeam;
            TeamB_Price.text = GameManager.Instance.placedAmount.ToString();
        }
        else
        {
            TeamMembers.text = totalTeam + "/" + sandboxNumberTeamB;
        }
    }

    #region Enum Initialization
    /// <summary>
    /// Team picks which cap the reset overload writes; UpdateGUIType gives the direction of the
    /// change in UpdateGUI.
    /// </summary>
    enum Team { TeamA, TeamB }
    enum UpdateGUIType { Increment, Decrement }
    #endregion
    /// <summary>
    /// Redraws Team B's members label from NPCManager's current Team B count.
    /// </summary>
    public void ChangeUIElement()
    {
        UpdateGUI(TeamB_Price,TeamB_Members, NPCManager.Instance.TeamBCount);
    }

    /// <summary>
    /// Lowers only the given team's hired count; the cash label is not changed.
    /// </summary>
    public void DecrementInUIElement(NPCTeams team)
    {
        if (team == NPCTeams.TeamA)
            UpdateGUI(TeamA_Price, TeamA_Members, UpdateGUIType.Decrement);
        else if (team == NPCTeams.TeamB)
            UpdateGUI(TeamB_Price, TeamB_Members, UpdateGUIType.Decrement);
    }
}
