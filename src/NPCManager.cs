/*
 * Tracks the two teams of NPCs in a battle scene and drives the battle from setup to result. Units
 * join through AddToNPCList and leave through RemoveFromNPCList, which keep parallel per-team
 * lists and live counts. Update steps each registered unit's movement and, once the battle has
 * started, shows live counts against starting counts. A coroutine enables the Play button while
 * both teams have units, and StartBattle stops it, starts every unit and swaps the setup UI for
 * the battle UI. EndBattle checks the counts and shows a win or loss panel one second later, while
 * FindNearestNPC picks targets from the opposing list and GenerateGrid builds checkered placement
 * grids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;


public class NPCManager : MonoBehaviour
{

    [System.Serializable]
    public class NPCMaterials
    {
        public NPCTypes Type;
        public Material NPCMaterial;
    }

    /// <summary>
    /// Groups a popup that grows and shrinks with LeanTween and a panel that slides between two
    /// marker objects; NPCManager's MoveOut and MoveIn forward to it.
    /// </summary>
    [System.Serializable]
    public class PopUpInfo
    {
        [Header("PopUpInfo")]
        public GameObject PopUp;
        public string Text;

        [Header("InOutInfo")]
        public GameObject Out;
        public GameObject In;
        public GameObject MovingPanel;

        /// <summary>
        /// Grows the popup to full size over one second with a bounce, writes Text into the Text
        /// component of its first child, and schedules the shrink at once; time is the delay from
        /// this call until shrinking begins, so a value under one second starts the shrink before
        /// the grow ends.
        /// </summary>
        public void ScaleUp(float time)
        {
            PopUp.SetActive(true);
            LeanTween.scale(PopUp.GetComponent<RectTransform>(), Vector3.one, 1).setEase(LeanTweenType.easeOutBounce);
            PopUp.transform.GetChild(0).GetComponent<Text>().text = Text;
            DeScale(time);
        }
        public void DeScale(float time)
        {
            LeanTween.scale(PopUp.GetComponent<RectTransform>(), Vector3.zero,1).setDelay(time);
        }
        /// <summary>
        /// Slides MovingPanel to Out's world position over one second; MoveIn does the same toward
        /// In.
        /// </summary>
        public void MoveOut()
        {
            LeanTween.move(MovingPanel, Out.transform.position, 1);
        }
        public void MoveIn()
        {
            LeanTween.move(MovingPanel, In.transform.position, 1);
        }
    }

    #region Declarations
    public GameObject offsetPoint;
    public static NPCManager Instance
    {
        get;
        private set;
    }
    public bl_HudManager Manager;
    /// <summary>
    /// TeamA_NPC and TeamA_NPCManager are parallel lists: entry i of each belongs to the same unit,
    /// because AddToNPCList appends to both and RemoveFromNPCList removes from both at one index.
    /// The Team B pair works the same way.
    /// </summary>
    public List<NPCs> TeamA_NPC;
    public List<NPCs> TeamB_NPC;
    public List<NPCStateManager> TeamA_NPCManager;
    public List<NPCStateManager> TeamB_NPCManager;
    public NPCMaterials[] TeamAMaterials;
    public NPCMaterials[] TeamBMaterials;
    /// <summary>
    /// Live unit counts, raised and lowered along with the lists; Update loops up to these rather
    /// than the list sizes, and EndBattle treats zero as a team wiped out.
    /// </summary>
    public int TeamACount, TeamBCount;
    public GameObject GridA, GridB;
    public BoxCollider Ground;
    public GameObject BattleCompleted, BattleLoose, camm;
    public GameObject Pause;
    /// <summary>
    /// Team sizes captured when StartBattle runs and used as the denominator in the troop labels,
    /// for example 3/5 after two of five Team A units are gone.
    /// </summary>
    public int TeamATotal, TeamBTotal;
    public Text CompleteGameTotalTeamA, CompleteGameKilledTeamA, CompleteGameDeadTeamA;
    public Text CompleteGameTotalTeamB, CompleteGameKilledTeamB, CompleteGameDeadTeamB;
    public Text FailGameTotalTeamA, FailGameKilledTeamA, FailGameDeadTeamA;
    public Text FailGameTotalTeamB, FailGameKilledTeamB, FailGameDeadTeamB;
    public Button Play;

    NPCSpawner spawner;
    public PopUpInfo info;

    public ActiveDeactiveBattleStarted Canvas;
    #endregion

    #region Navigation Grid

    [Header("Troops")]
    public Text TeamA;
    public Text TeamB;

    [Header("Grid")]
    public float Rows;
    [Header("Grid")]
    public float Columns;
    public float CellOffset;
    public GameObject Cell;
    public Material TeamAM1, TeamAM2;

    #endregion

    /// <summary>
    /// Cleared by StartBattle to end the Play-button coroutine.
    /// </summary>
    bool pollPlayButton = true;


 



    /// <summary>
    /// Only the first manager to wake becomes Instance; a later one keeps running but cannot be
    /// reached through it.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        StartCoroutine(CallForPlayButton());
    }
    /// <summary>
    /// Polls every half second rather than every frame; the loop ends once StartBattle clears
    /// pollPlayButton, leaving the button in its last state.
    /// </summary>
    IEnumerator CallForPlayButton()
    {
        while (pollPlayButton)
        {
            if (TeamA_NPCManager.Count != 0 && TeamB_NPCManager.Count != 0)
            {
                Play.interactable = true;
            }
            else
            {
                Play.interactable = false;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }


   

    /// <summary>
    /// Resets BattleStarted so Update skips the troop labels during setup. Per-cell placement
    /// builds a checkered grid under both GridA and GridB, both with the Team A materials;
    /// one-plane placement outside sandbox drops GridB entirely, which is why StartBattle
    /// null-checks it.
    /// </summary>
    void Start()
    {
        GameManager.Instance.BattleStarted = false;
        spawner = GetComponent<NPCSpawner>();
        if (spawner.Placing == NPCSpawner.PlacingType.PerCell)
        {
            if (GridA != null && GridB != null)
            {
                GenerateGrid(GridA.transform, true, TeamAM1, TeamAM2);
                GenerateGrid(GridB.transform, true, TeamAM1, TeamAM2);
            }
        }
        else
        {
            if(spawner.Placing == NPCSpawner.PlacingType.OnePlane)
            {
                if (!GameManager.Instance.Sandbox)
                {
                    Destroy(GridB);
                }
            }

        }
    }

    /// <summary>
    /// Movement is stepped here through FixedUpdateMe, so it runs once per rendered frame; units
    /// whose movement component is null are skipped.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < TeamACount; i++)
        {
            if(TeamA_NPC[i].AI.GetNPCMovement()!=null)
            TeamA_NPC[i].AI.GetNPCMovement().FixedUpdateMe();
        }
        for (int i = 0; i < TeamBCount; i++)
        {
            if (TeamB_NPC[i].AI.GetNPCMovement() != null)
            TeamB_NPC[i].AI.GetNPCMovement().FixedUpdateMe();
        }

        if (GameManager.Instance.BattleStarted == true)
        {
            TeamA.text = TeamACount.ToString() + "/" + TeamATotal.ToString();
            TeamB.text = TeamBCount.ToString() + "/" + TeamBTotal.ToString();
        }
    }
	#region NPC List
	/// <summary>
	/// Team A is the player's side. Appending to both lists together keeps their indices aligned,
	/// and the spawner UI is refreshed after every add.
	/// </summary>
	public void AddToNPCList(NPCTeams Team, NPCBehaviour AI,Transform Self)
	{
        if (IsPlayerNPC(Team))
        {
            TeamA_NPCManager.Add(Self.GetComponent<NPCStateManager>());
            TeamA_NPC.Add(new NPCs(AI, Self));
            TeamACount++;
        }
        else
        {
            TeamB_NPCManager.Add(Self.GetComponent<NPCStateManager>());
            TeamB_NPC.Add(new NPCs(AI, Self));
            TeamBCount++;
        }
        spawner.ChangeUIElement();

    }
    /// <summary>
    /// Matches by AI.ID and removes the paired manager at the same index before the NPCs entry, so
    /// the parallel lists stay aligned.
    /// </summary>
    public void RemoveFromNPCList(NPCTeams Team, NPCBehaviour AI,Transform Self)
    {
        if (IsPlayerNPC(Team))
        {
            for (int i = 0; i < TeamA_NPC.Count; i++)
            {
                if (TeamA_NPC[i].AI.ID.Equals(AI.ID))
                {
                    TeamA_NPCManager.Remove(TeamA_NPCManager[i]);
                    TeamA_NPC.Remove(TeamA_NPC[i]);
                    TeamACount--;
                }
            }
        }
        else
        {
            for (int i = 0; i < TeamB_NPC.Count; i++)
            {
                if (TeamB_NPC[i].AI.ID.Equals(AI.ID))
                {
                    TeamB_NPCManager.Remove(TeamB_NPCManager[i]);
                    TeamB_NPC.Remove(TeamB_NPC[i]);
                    TeamBCount--;
                }
            }
        }

    }
    #endregion

    #region Search For Nearest NPC
    /// <summary>
    /// The caller's own team list is passed as attackers and the other team as targets, so a Team A
    /// unit gets a Team B target and the reverse; the result is null if no target qualifies.
    /// </summary>
    public Transform FindNearestNPC(NPCTeams Team, Transform Attacker_T, NPCBehaviour Attacker_NPC,bool GetFromCurrentAttackers)
    {
        Transform targetNPC = null;
        Vector3 currentPos = Attacker_T.position;
        if (IsPlayerNPC(Team))
        {
            targetNPC = SearchForTargetNPC(TeamA_NPC, TeamB_NPC, currentPos,Attacker_NPC); 
        }
        else
        {
            targetNPC = SearchForTargetNPC(TeamB_NPC, TeamA_NPC, currentPos,Attacker_NPC); 
        }

        return targetNPC;
    }
    /// <summary>
    /// Runs Attackers.Count + 1 passes, and pass j accepts only targets already engaged by at most
    /// j attackers. Because distanceSqr is not reset between passes, a later pass replaces the pick
    /// only with a strictly closer target. Example: A at distance 4 with 0 attackers and B at 2
    /// with 1 attacker; pass 0 picks A and pass 1 switches to B. Each time a target becomes the
    /// best so far it is stored in TargetAI_B and AssignAttacker is called, so one search may
    /// assign several candidates.
    /// </summary>
    private Transform SearchForTargetNPC(List<NPCs> Attackers, List<NPCs> Targets_POI, Vector3 CurrentPos, NPCBehaviour Attacker_NPC)
    {
        Transform targetNPC = null;

        float distanceSqr = Mathf.Infinity;


        for (int j = 0; j < Attackers.Count + 1; j++)
        {
            for (int i = 0; i < Targets_POI.Count; i++)
            {
                if (Targets_POI[i].AITransform != null)
                {
                    Vector3 distanceDifference = Targets_POI[i].AITransform.position - CurrentPos;
                    float distanceToOtherObj = distanceDifference.sqrMagnitude;
                    NPCBehaviour AI = Targets_POI[i].AI;

                    if (distanceToOtherObj < distanceSqr && GetAttackersCount(AI) <= j && AI != null)
                    {
                        
                            // An air target is skipped for a projectile attacker before its
                            // distance is recorded, so farther ground targets stay in reach.
                            if(Targets_POI[i].AI.GetBehaviouType().Type == NPCTypes.AirWithContinueFire && Attacker_NPC.GetComponent<NPCWeapon>().Weapon == NPCWeapons.PROJECTILE)
                            {
                               continue;
                            }
                            if (Targets_POI[i].AI.GetBehaviouType().Type == NPCTypes.AirWithStaticFire && Attacker_NPC.GetComponent<NPCWeapon>().Weapon == NPCWeapons.PROJECTILE)
                            {
                                continue;
                            }
                            distanceSqr = distanceToOtherObj;

                                targetNPC = Targets_POI[i].AITransform;
                                Attacker_NPC.TargetAI_B = AI;
                                Attacker_NPC.AssignAttacker(targetNPC, AI );
                        
                    }
                }

            }

        }

        return targetNPC;
    }
    private int GetAttackersCount(NPCBehaviour TargetAI)
    {
        return TargetAI.CurrentAttackers;
    }
   /// <summary>
   /// Team A counts as the player's team; every other value is treated as the enemy.
   /// </summary>
   public  bool IsPlayerNPC(NPCTeams Team)
    {
        if (Team.Equals(NPCTeams.TeamA))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Ending Battle
    /// <summary>
    /// Polling stops first so the coroutine no longer changes Play, then every unit is started
    /// before BattleStarted is set. Placement grids are hidden, the ground collider is turned on,
    /// the HUD manager is disabled and the pause button is shown. The totals copy the counts at
    /// this moment, so the labels show survivors out of starting size.
    /// </summary>
    public void StartBattle()
    {
        pollPlayButton = false;
        for (int i = 0; i < TeamA_NPCManager.Count; i++)
        {
            TeamA_NPCManager[i].StartBattle();
        }
        for (int i = 0; i < TeamB_NPCManager.Count; i++)
        {
            TeamB_NPCManager[i].StartBattle();
        }
        GameManager.Instance.BattleStarted = true;
        // GridA is used without a null check, while GridB may have been destroyed in Start for
        // non-sandbox OnePlane placement.
        GridA.SetActive(false);
        if (GridB != null)
        {
            GridB.SetActive(false);
        }
        Ground.enabled = true;
        Pause.SetActive(true);
        Manager.enabled = false;
        Canvas.HideBattlePanel(true);
        TeamATotal = TeamACount;
        TeamBTotal = TeamBCount;
        GameManager.Instance.isPlacing = false;

    }

    public void MoveOut()
    {
        info.MoveOut();
    }
    public void MoveIn()
    {
        info.MoveIn();
    }
    /// <summary>
    /// Starts every registered unit without touching BattleStarted, the totals, the grids or any
    /// UI, so Update leaves the troop labels unchanged.
    /// </summary>
    public void StartBattleForMainMenu()
    {
        for (int i = 0; i < TeamA_NPCManager.Count; i++)
        {
            TeamA_NPCManager[i].StartBattle();
        }
        for (int i = 0; i < TeamB_NPCManager.Count; i++)
        {
            TeamB_NPCManager[i].StartBattle();
        }
    }
    /// <summary>
    /// In sandbox, either team reaching zero counts as a completion that pays 10 gems and follows
    /// the last casualty with the action camera. Otherwise Team B at zero is checked first, so if
    /// both reach zero together the player wins; the camera follows the dead unit only if it
    /// belongs to the beaten team. Each result panel appears one second later through
    /// ActivateAfterDelay. Nothing happens while both counts are above zero.
    /// </summary>
    public void EndBattle(NPCBehaviour deadNPC)
    {

        if (GameManager.Instance.Sandbox)
        {
            if (TeamACount == 0 || TeamBCount == 0)
            {
                GameManager.Instance.Prefab_to_Instantiate = null;
                GameManager.Instance.TaskComplete();
                
                SaveData.Instance.Gems += 10;
                ActivateActionCam(deadNPC.transform);
                StartCoroutine(ActivateAfterDelay(BattleCompleted, 1));
            }
        }
        else
        {


            ///Team B Health GONE
            if (TeamBCount == 0)
            {
               
            
                GameManager.Instance.Prefab_to_Instantiate = null;
                GameManager.Instance.TaskComplete();
                if (deadNPC.Team == NPCTeams.TeamB)
                    ActivateActionCam(deadNPC.transform);
                StartCoroutine(ActivateAfterDelay(BattleCompleted, 1));
            }

            ////Team A Health GONE
            else if (TeamACount == 0)
            {

                GameManager.Instance.Prefab_to_Instantiate = null;
                GameManager.Instance.GameLoose(1);
                if (deadNPC.Team == NPCTeams.TeamA)
                    ActivateActionCam(deadNPC.transform);
                StartCoroutine(ActivateAfterDelay(BattleLoose, 1));

            }
        }
    }
    /// <summary>
    /// WaitForSeconds runs in scaled time, so a zero time scale holds the panel back until time
    /// resumes.
    /// </summary>
    IEnumerator ActivateAfterDelay(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(true);
    }
    /// <summary>
    /// Moves the camera rig to the target before handing the target to the ActionCamera found in
    /// its children.
    /// </summary>
    public void ActivateActionCam(Transform Target)
    {
        camm.SetActive(true);
        camm.transform.position = Target.position;
        camm.GetComponentInChildren<ActionCamera>().SetTarget(Target);
    }
    #endregion

    /// <summary>
    /// Cells are laid out in local space from the parent's origin at spacing CellOffset, with the
    /// row along x and the column along z, and each cell copies the parent's tag. The loops compare
    /// float sums against Rows*CellOffset, so Rows 3 with CellOffset 2 gives x at 0, 2 and 4.
    /// Materials alternate by the parity of row plus column: cell (0,0) gets M2 and (0,1) gets M1,
    /// which gives a checkerboard.
    /// </summary>
    private void GenerateGrid(Transform ParentObj, bool isPlayer, Material M1, Material M2)
    {
        float i = 0;
        float row = 0;
        while (i < Rows*CellOffset)
        {
            float j = 0;
            float col = 0;
            while (j < Columns*CellOffset)
            {
                GameObject instantiatedInstance = GameObject.Instantiate(Cell, Vector3.zero, ParentObj.rotation);
                instantiatedInstance.tag = ParentObj.tag;
                if ((((int)row + (int)col) & 1) == 1)
                {
                    instantiatedInstance.GetComponent<MeshRenderer>().material = M1;
                }
                else
                {
                    instantiatedInstance.GetComponent<MeshRenderer>().material = M2;
                }
                // Parenting happens before localPosition is set, so the position is relative to
                // the grid object rather than the world origin.
                instantiatedInstance.transform.SetParent(ParentObj);
                instantiatedInstance.transform.localPosition = new Vector3(i, 0, j);
                j += CellOffset;
                col++;
            }
            i += CellOffset;
            row++;
        }

    }
}
