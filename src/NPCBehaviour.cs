using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(NPCBehaviourType))]
[RequireComponent(typeof(NPCEvents))]
[RequireComponent(typeof(NPCWeapon))]
[RequireComponent(typeof(NPCAnimator))]
[RequireComponent(typeof(NPCMovement))]
[RequireComponent(typeof(NPCStateManager))]
[RequireComponent(typeof(bl_Hud))]

public class NPCBehaviour : MonoBehaviour
{
    #region NPC Attributes
    [Header("MainMenu")]
    public bool IsForMainMenu;

    [Header("NPC Attributes")] 
    public int ID;
    public ArmyType Army;
    public NPCTeams Team;
    
    public AudioClip Clip;
    public int CharacterId;
    public int UpgradeId;
    
    public int CurrentAttackers;
    public List<NPCs> NPCAttackers;

    // To Refresh Attack Action
    public float AttackTime;


    // Distance To Target
    public float distanceToTarget;
    
    // Angle To Target
    public float angleToTarget;
    #endregion

    #region AI Attributes
    [Header("AI Attributes")]
    // This is an AI of an enemy that is currently Targeting
    public Transform TargetAI_T;
    // This is Behaviour of an enemy that is currently Targeting
    public NPCBehaviour TargetAI_B;
    #endregion

    #region MonoBehaviour State Var
    // State Machine Script
    private NPCStateManager NPC_State;
    // Animator Script
    private NPCAnimator NPC_Anim;
    // Mover Script
    private NPCMovement NPC_Mover;
    // Weapon Script
    private NPCWeapon NPC_Weapon;
    // Events Script
    private NPCEvents NPC_Events;
    // Behaviour Type Script
    private NPCBehaviourType NPC_BehaviourType;
    #endregion

    #region Stamina Attributes
    //To Refresh Search Action
    public float SearchDelay;

    // IMPORTANT : PauseRoutine actts like a refresh boolean for Chase States
    private bool pauseRoutine;
    #endregion

    #region Updrage Mesh Attributes
    [Header("Updrage Mesh")]
    // If it is only one Upgrade Assign this 
    // If it is TwoLevel Upgrade Assign this
    // If it is Multiple Upgrades then assign all mesh
    //    You can assign the number of Upgrade and change the name of the mesh accordingly;
    public GameObject[] Levels;
    #endregion

    #region Ships Attributes
    [Header("Ships Attribute")]
    public List<NPCBehaviour> PlaneStoppingPoint;
    #endregion

    // To get direction for FlipBehind Method and To get Distance
    Vector3 directionToTarget;
    
    // To Get this Object's Transform
    Transform Self;
    
    // For Playing Sound Effects
    AudioSource Source;
    
    // for moving the Object Container
    float speed;
    float strafespeed;
    
    // HUDAttribute
    bl_Hud HUD;

    //for bomber retreating
    private float retreatdelay;
    private float retreatdelaycounter;

    List<SkinnedMeshRenderer> skin_mesh;
    List<MeshRenderer> mesh_renderer;

    [Header("Base Attributes")]
    public float Health = 100;
    public float Damage = 100;
    
    [Header("Attack Attributes")] 
    [Range(0, 5000)] public float AttackRange = 50;
    [Range(0, 5000)] public float StrafeRange = 50;
    public float AttackerAngle = 0.5f;

    [Tooltip("For Air without delay set it to approach to zero")]
    public float AttackDelay = 2f;
    // To Refresh Idle Action
    public float IdleTime = 0.5f;

    // Oneshot for Updating Target
    private bool updateTargetBool = true;
    public float lookAtSpeed = 200;
 
    // How long to wait for rising.
    private float moveUptime;
    private float moveDowntime;
    [HideInInspector]
    public BoxCollider boxCol;
    private Rigidbody rb;

    #region MonoBehaviours Methods
    /// <summary>
    /// Destroys every upgrade model except the one whose name matches UpgradeId. Destroy takes
    /// effect at the end of the frame, so the objects are still present for the rest of this one.
    /// </summary>
    void DeleteExtraUpgradeMesh()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            // Every entry in Levels must be named with a plain integer, because int.Parse throws
            // on anything else. The entry whose name equals UpgradeId is the one that is kept, and
            // an empty slot is passed over.
            if (Levels[i] != null && UpgradeId != int.Parse(Levels[i].name))
            {
                if (Levels[i] != null)
                {
                    Destroy(Levels[i]);
                }
            }
        }
    }

    /// <summary>
    /// Hides, instead of destroys, every upgrade model except the one matching UpgradeId.
    /// </summary>
    void SwapingMeshForUpgrade()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels[i] != null && UpgradeId != int.Parse(Levels[i].name))
            {
                if (Levels[i] != null)
                {
                    Levels[i].SetActive(false);
                }
            }
        }
    }

    public void ChangeIsKinematic()
    {
        NPC_Mover.ChangeRigidBodyProperty();
    }
    
    private void ChangeLookAtTargetAccordingToObjectAndAssigning(GameObject NewLookAtObject)
    {
        Self = NewLookAtObject.GetComponent<Transform>();
        NPCManager.Instance.AddToNPCList(Team,this, Self);
    }
    
    /// <summary>
    /// TeamB is turned 180 degrees around Y so the two teams face each other. Any other team keeps
    /// its current rotation.
    /// </summary>
    void RotationAccordingToTeamType()
    {
        switch (Team)
        {
            case NPCTeams.TeamA:
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case NPCTeams.TeamB:
                transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                break;
        }
    }
  
    public NPCBehaviourType GetBehaviouType()
    {
        return NPC_BehaviourType;
    }
    
    public NPCStateManager GetStateMachine()
    {
        return NPC_State;
    }
    
    public NPCMovement GetNPCMovement()
    {
        return NPC_Mover;
    }

    public NPCAnimator GetAnimator()
    {
        return NPC_Anim;
    }
    public void RemoveNPC()
    {
        NPCManager.Instance.RemoveFromNPCList(Team, this, Self);
        Destroy(gameObject);
    }
    #endregion
    
    #region NPC Behaviour Methods

    /// <summary>
    /// Must run before any state method: it caches the components that every state dereferences,
    /// and it sets Self.
    /// </summary>
    public void InitializeNPCBehaviour()
    { 
        skin_mesh = new List<SkinnedMeshRenderer>();
        mesh_renderer = new List<MeshRenderer>();
        // Inactive levels must be switched off before the GetComponentsInChildren calls below,
        // because by default those skip inactive objects. This way only the kept level's renderers
        // get tinted.
        SwapingMeshForUpgrade();
        HUD = GetComponent<bl_Hud>();
        NPC_State = GetComponent<NPCStateManager>();
        NPC_Anim = GetComponent<NPCAnimator>();
        NPC_Mover = GetComponent<NPCMovement>();
        NPC_Weapon = GetComponent<NPCWeapon>();
        NPC_Weapon.Init(this);
        NPC_Anim.Init();
        NPC_Mover.Init();
        ID = GetInstanceID();
        NPC_Events = GetComponent<NPCEvents>();
        NPC_BehaviourType = GetComponent<NPCBehaviourType>();
        // Registers this unit with NPCManager under its team, using its own transform. RemoveNPC
        // and the Dead methods unregister it with the same arguments.
        ChangeLookAtTargetAccordingToObjectAndAssigning(gameObject);
        DeleteExtraUpgradeMesh();
        RotationAccordingToTeamType();
        Source = GetComponent<AudioSource>();
        boxCol = GetComponent<BoxCollider>();
        GetComponentsInChildren(skin_mesh);
        GetComponentsInChildren(mesh_renderer);
        // During placement, colours come from the player's meta. Outside sandbox, a TeamB unit is
        // then tinted a second time by CharacterId.
        if (GameManager.Instance.isPlacing)
        {
            ChangeMaterial(mesh_renderer,skin_mesh);
        }

        // Outside sandbox, only TeamB takes per-character colours and stats from GameMeta. TeamA
        // keeps its Inspector values.
        if (!GameManager.Instance.Sandbox)
        {
            if (Team == NPCTeams.TeamB)
            {
                ChangeMaterial(mesh_renderer,skin_mesh,CharacterId);
                // Runs before the speed block below, so a TeamB unit's speed, AttackDelay and
                // retreatdelay are all built from the GameMeta values and not from the Inspector.
                LevelInstantiate();
            }
        }
        
        // Air units chase faster. With MoveSpeed 10, an air unit chases at 13 and strafes at 5,
        // while a ground unit chases at 10 and strafes at 5.
        if (NPC_BehaviourType.Type == NPCTypes.Air)
        {
            speed = NPC_Mover.MoveSpeed + 3;
            strafespeed = NPC_Mover.MoveSpeed/2;
            // The ground-car retreat fires 2 delay units after AttackDelay. With AttackDelay 2
            // that is 4, which is 40 calls of 0.1.
            retreatdelay = AttackDelay + 2;
        }
        else
        {
            speed = NPC_Mover.MoveSpeed ;
            strafespeed = NPC_Mover.MoveSpeed/2;
            retreatdelay = AttackDelay + 2;
        }

        HUD.HudInfo.m_Target = transform;
        HUD.HudInfo.m_UpgradeNumber = UpgradeId;

        // Starts the periodic target scan. It runs until an attack clears updateTargetBool.
        StartCoroutine(UpdateTarget(SearchDelay));

    }

    /// <summary>
    /// Pulls health, damage, speed, range and delay from GameMeta for the pair of CharacterId and
    /// UpgradeId. It applies only to TeamB, outside the main menu and outside sandbox.
    /// </summary>
    void LevelInstantiate()
    {
        if (!IsForMainMenu)
        {
            if (!GameManager.Instance.Sandbox)
            {
                if (Team==NPCTeams.TeamB)
                {
                    Health = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.Health;
                    Damage = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.Damage;
                    GetComponent<NPCMovement>().MoveSpeed = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.Speed;
                    AttackRange = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.AttackRange;
                    AttackDelay = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.AttackDelay;
                }
            }
        }
    }
   
    #endregion

    #region NPC States
    public void Fly()
    {
        // Climbs for moveUpTime / 0.1 calls. A moveUpTime of 2 gives 20 calls before the unit
        // drops back to Idle.
        moveUptime += 0.1f;
        NPC_Mover.MoveSpeed = speed;
        NPC_Mover.StartMovement(TargetAI_T, false, true, false);
         NPC_BehaviourType.InAir = true;
       
        if (moveUptime >= NPC_BehaviourType.moveUpTime)
        {
            moveUptime = 0;
         NPC_State.ChangeNPCState(NPCStates.Idle);
        }
    }
    
    public void FlyDown()
    {
        NPC_Mover.StartMovement(TargetAI_T, false, false, true);
        NPC_BehaviourType.InAir = false;

    }
    public void Idle()
    {
        // The main-menu units keep their target, so they can go straight back to Attack. In-game
        // units drop their target and search again.
        if (!IsForMainMenu)
        {
            TargetAI_T = null;
            TargetAI_B = null;
        }
        NPC_Anim.UpdateAnimator(NPC_Anim.IdleState);
        NPC_State.ChangeNPCState(NPCStates.Idle); 
        // Adds 0.1 per call, so the unit leaves Idle on the 5th call. The field's starting value
        // of 0.5 makes the first call leave Idle at once.
        IdleTime += 0.1f;
        if (IdleTime >= 0.5)
        {
            IdleTime = 0;
            if (!IsForMainMenu)
            {
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
            else
            {
                // In the main menu, this unit never searches: it attacks only a target set from
                // outside, and otherwise stays idle.
                if (TargetAI_B==null)
                {
                    NPC_State.ChangeNPCState(NPCStates.Idle);               
                }
                else
                {
                    NPC_State.ChangeNPCState(NPCStates.Attack);
                }

            }
           
        } 
    }

    /// <summary>
    /// Drops the current target and removes attackers whose AI is gone, lowering the count by one
    /// for each.
    /// </summary>
    void RefreshAttackersList()
    {
        TargetAI_T = null;
        TargetAI_B = null;
        for (int i = 0; i < NPCAttackers.Count; i++)
        {
            // If AI is null, remove it from the list
            if (NPCAttackers[i].AI == null)
            {
                NPCAttackers.RemoveAt(i);
                DecreaseAttacker();
            }
        } 
    }

    /// <summary>
    /// Clamps at zero so the count never goes negative.
    /// </summary>
    void DecreaseAttacker()
    {
        if (CurrentAttackers <= 0)
        {
            CurrentAttackers = 0;
        }
        else
        {
            CurrentAttackers--;
        }
    }
    /// <summary>
    /// Clears both target fields first. Only TargetAI_T is assigned here, so TargetAI_B stays null
    /// after a search.
    /// </summary>
    bool LookForTarget()
    {
        TargetAI_T = null;
        TargetAI_B = null;
        // If There is no attacker found find then find a new nearest AI
        if (NPCAttackers.Count == 0)
        {
            // The last argument tells NPCManager whether this unit currently has attackers. It is
            // true only when NPCAttackers holds at least one entry.
            TargetAI_T =  NPCManager.Instance.FindNearestNPC(Team,Self,this,false);
        }
        // If there are attackers, then assign new nearest AI
        else
        {
            TargetAI_T =  NPCManager.Instance.FindNearestNPC(Team,Self,this,true);
        }
        return TargetAI_T != null ? true : false;

    }
    public void Search()
    {
        NPC_Events.OnStartSearching.Invoke();
        ClearAttackerList();
        // The branch is chosen by TargetAI_B, even though LookForTarget fills only TargetAI_T.
        if (TargetAI_B == null)
        {
            NPC_Anim.UpdateAnimator(NPC_Anim.IdleState);
            if (!LookForTarget())
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Idle);
            }
            else
            {
                NPC_Mover.StartMovement(TargetAI_T, true, false, false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        else if (TargetAI_B != null)
        {
            NPC_Mover.StartMovement(TargetAI_T, true, false, false);
            NPC_State.ChangeNPCState(NPCStates.Chase);
        }
    }
    
    /// <summary>
    /// Unlike Search, finding nothing leaves the state unchanged instead of going to Idle, so an
    /// air unit keeps searching on every call.
    /// </summary>
    public void SearchAir()
    {
        NPC_Events.OnStartSearching.Invoke();
        ClearAttackerList();
        
        if (TargetAI_B == null)
        {
            NPC_Anim.UpdateAnimator(NPC_Anim.IdleState);
            if (LookForTarget())
            {
                NPC_Mover.StartMovement(TargetAI_T, true, false, false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        else if (TargetAI_B != null)
        {
            NPC_Mover.StartMovement(TargetAI_T, true, false, false);
            NPC_State.ChangeNPCState(NPCStates.Chase);
        }
    }
    /// <summary>
    /// Chase and Strafe are split at StrafeRange. Strafe then hands over to Attack at AttackRange,
    /// so StrafeRange is expected to be the larger of the two.
    /// </summary>
    public void Chase()
    {
        // pauseRoutine and updateTargetBool are set on every chase call and cleared by the attack
        // states.
        pauseRoutine = true;
        updateTargetBool = true;
        // If Target Exists
        if (TargetAI_B!=null)
        {
            // And Distance to target is > strafe Range then change to another state and return
            if (DistanceToTarget() > StrafeRange&&TargetAI_B!=null)
            {
                NPC_Mover.MoveSpeed = speed;
                NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
            // If Distance to target is <= strafeRange
            else if (DistanceToTarget()<=StrafeRange&&TargetAI_B!=null)
            {
                NPC_State.ChangeNPCState(NPCStates.Strafe);
            }
            // If TargetAI_B now doesn't exist Search for new Target
            else if (TargetAI_B==null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
        }
        // IF Target is Null
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    /// <summary>
    /// Cavalry skips Strafe and goes straight from Chase to Attack at AttackRange.
    /// </summary>
    public void ChaseCavalry()
    {
        pauseRoutine = true;
        updateTargetBool = true;
        // If Target Exists
        if (TargetAI_B!=null)
        {
            // And Distance to target is > attack Range then change to another state and return
            if (DistanceToTarget() > AttackRange&&TargetAI_B!=null)
            {
                NPC_Mover.MoveSpeed = speed;
                NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
            // If Distance to target is <= attackRange
            else if (DistanceToTarget()<=AttackRange&&TargetAI_B!=null)
            {
                NPC_State.ChangeNPCState(NPCStates.Attack);

            }
            // If TargetAI_B now doesn't exist Search for new Target
            else if (TargetAI_B==null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
        }
        // IF Target is Null
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    public void ChaseAir()
    {
        pauseRoutine = true;
        updateTargetBool = true;
        // If Target Exists
        if (TargetAI_B!=null)
        {
            // And Distance to target is > strafe Range then change to another state and return
            if (DistanceToTarget() > StrafeRange&&TargetAI_B!=null)
            {
                // Only AirWithContinueFire units switch to their attack turn speed while closing
                // in. RetreatForward restores rotatespeed.
                if (NPC_BehaviourType.Type == NPCTypes.AirWithContinueFire)
                {
                NPC_Mover.RotateSpeed = NPC_BehaviourType.AttackRotateSpeed;
                }
                
                NPC_Mover.MoveSpeed = speed;
                
                NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
            // If Distance to target is <= strafeRange
            else if (DistanceToTarget()<=StrafeRange&&TargetAI_B!=null)
            {
                NPC_State.ChangeNPCState(NPCStates.Strafe);

            }
            // If TargetAI_B now doesn't exist Search for new Target
            else if (TargetAI_B==null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
        }
        // IF Target is Null
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    IEnumerator UpdateTarget(float delaytime) {
        // Re-scans for the nearest target every delaytime seconds for as long as updateTargetBool
        // stays true. Attack clears the flag, so target retargeting stops once a unit starts
        // attacking.
        while(updateTargetBool) {
            // The attacker list is emptied before each scan, so LookForTarget always takes the
            // branch for a unit with no attackers.
            ClearAttackerList();
            LookForTarget();
            yield return new WaitForSeconds(delaytime);
        }
    }
    /// <summary>
    /// Unlike the other chase states, this one does not touch pauseRoutine or updateTargetBool.
    /// </summary>
    public void ChaseCars()
    {
        // If Target Exists
        if(TargetAI_B!=null)
        {
            // And Distance to target is > attack Range then change to another state and return
            if (DistanceToTarget() > AttackRange&&TargetAI_B!=null)
            {
                NPC_Mover.MoveSpeed = speed;
                NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
            // If Distance to target is <= attackRange
            else if (DistanceToTarget()<=AttackRange&&TargetAI_B!=null)
            {
                // Attack Target
                NPC_State.ChangeNPCState(NPCStates.Attack);
            }
            // If TargetAI_B now doesn't exist Search for new Target
            else if (TargetAI_B==null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
        }
        // IF Target is Null
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    /// <summary>
    /// Refreshes directionToTarget and distanceToTarget as a side effect. Returns 0 when there is
    /// no target, and 0 always counts as within range.
    /// </summary>
    float DistanceToTarget()
    {
        if (TargetAI_T != null || TargetAI_B != null)
        {
            // The result is the squared distance (sqrMagnitude), and every caller compares it
            // straight against AttackRange or StrafeRange. A target 10 units away gives 100, so an
            // AttackRange of 50 reaches only about 7.07 units.
            directionToTarget = TargetAI_T.position - Self.position;
            distanceToTarget =  directionToTarget.sqrMagnitude;
            return distanceToTarget;
        }
        else 
        {
            return 0;
        }
    }
    public void Strafe()
    {
        // If Target Exists
        if(TargetAI_B!=null)
        {
            // And Distance to target is > attack Range then change to another state and return
            if (DistanceToTarget() > AttackRange&&TargetAI_B!=null)
            {
                // Closes in at half the move speed between StrafeRange and AttackRange.
                NPC_Mover.MoveSpeed = strafespeed;
                NPC_Mover.StartMovement(TargetAI_T,true,false,false);
                NPC_Anim.UpdateAnimator(NPC_Anim.StrafeState);
                NPC_State.ChangeNPCState(NPCStates.Strafe);
            }
            // If Distance to target is <= attackRange
            else if (DistanceToTarget()<=AttackRange&&TargetAI_B!=null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Attack);
            }
            // If TargetAI_B now doesn't exist Search for new Target
            else if (TargetAI_B==null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
        }
        // IF Target is Null
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    /// <summary>
    /// Unlike Strafe, this does not restart movement toward the target, so the air unit keeps its
    /// current course at strafe speed.
    /// </summary>
    public void StrafeAir()
    {
        // If Target Exists
        if(TargetAI_B!=null)
        {
            // And Distance to target is > attack Range then change to another state and return
            if (DistanceToTarget() > AttackRange&&TargetAI_B!=null)
            {
                NPC_Mover.MoveSpeed = strafespeed;
                NPC_Anim.UpdateAnimator(NPC_Anim.StrafeState);
                NPC_State.ChangeNPCState(NPCStates.Strafe);
            }
            // If Distance to target is <= attackRange
            else if (DistanceToTarget()<=AttackRange&&TargetAI_B!=null)
            {
                NPC_State.ChangeNPCState(NPCStates.Attack);
            }
            // If TargetAI_B now doesn't exist Search for new Target
            else if (TargetAI_B==null)
            {
                NPC_Mover.StopMovement();
                NPC_State.ChangeNPCState(NPCStates.Search);
            }
        }
        // IF Target is Null
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    
    /// <summary>
    /// The damage event fires before the health check, so it also fires on hits against a unit that
    /// is already dead.
    /// </summary>
    public  void ReceiveDamage(float DamageAmount)
    {
        // Call the Damage CallBack
        NPC_Events.OnRecieveDamage.Invoke();
        // If NPC Already Has 0 Health 
        if (Health <= 0)
        {           NPC_State.ChangeNPCState(NPCStates.Dead);
        }
        // Else If NPC has Enough Health
        else if (Health - DamageAmount > 0)
        {
            if(NPC_BehaviourType.EffectPoint!=null)
            {
                // The effect comes from the "Projectiles" pool and goes back to it after 0.5 s.
                // BloodEffect must be set whenever EffectPoint is set.
                Transform bloodEffect = PoolManager.Pools["Projectiles"].Spawn(NPC_BehaviourType.BloodEffect, NPC_BehaviourType.EffectPoint.transform.position, NPC_BehaviourType.BloodEffect.transform.rotation);
                PoolManager.Pools["Projectiles"].Despawn(bloodEffect,0.5f);
            }
            Health -= DamageAmount;
        }
        // Else NPC doesn't have enough Health then make it 0 and Call Dead Method
        else
        {
            Health = 0;
            NPC_State.ChangeNPCState(NPCStates.Dead);
        }
    }
    
    /// <summary>
    /// Same rules as ReceiveDamage. The blood effect is optional here, and AirWithStaticFire units
    /// also spawn a hit particle that lasts 1 s.
    /// </summary>
    public  void ReceiveDamageDragon(float DamageAmount)
    {
        // Call the Damage CallBack
        NPC_Events.OnRecieveDamage.Invoke();
        // If NPC Already Has 0 Health 
        if (Health <= 0)
        {           NPC_State.ChangeNPCState(NPCStates.Dead);
        }
        // Else If NPC has Enough Health
        else if (Health - DamageAmount > 0)
        {
            if(NPC_BehaviourType.EffectPoint!=null)
            {
                if (NPC_BehaviourType.BloodEffect!=null)
                {
                    Transform bloodEffect = PoolManager.Pools["Projectiles"].Spawn(NPC_BehaviourType.BloodEffect, NPC_BehaviourType.EffectPoint.transform.position, NPC_BehaviourType.BloodEffect.transform.rotation);
                    PoolManager.Pools["Projectiles"].Despawn(bloodEffect,0.5f);
                }
                if (NPC_BehaviourType.Type==NPCTypes.AirWithStaticFire)
                {
                    Transform bloodEffect1 = PoolManager.Pools["Projectiles"].Spawn(NPC_BehaviourType.DragonHitEffectParticle, NPC_BehaviourType.EffectPoint.transform.position, Quaternion.identity);
                    PoolManager.Pools["Projectiles"].Despawn(bloodEffect1,1f);
                }
            }
            Health -= DamageAmount;
        }
        // Else NPC doesn't have enough Health then make it 0 and Call Dead Method
        else
        {
            Health = 0;
            NPC_State.ChangeNPCState(NPCStates.Dead);
        }
    }
    
    /// <summary>
    /// Behaves the same as ReceiveDamage.
    /// </summary>
    public  void ReceiveDamageGiant(float DamageAmount)
    {
        // Call the Damage CallBack
        NPC_Events.OnRecieveDamage.Invoke();
        // If NPC Already Has 0 Health 
        if (Health <= 0)
        {           NPC_State.ChangeNPCState(NPCStates.Dead);
        } 
        // Else If NPC has Enough Health
        else if (Health - DamageAmount > 0)
        {
            if(NPC_BehaviourType.EffectPoint!=null)
            {
                Transform bloodEffect = PoolManager.Pools["Projectiles"].Spawn(NPC_BehaviourType.BloodEffect, NPC_BehaviourType.EffectPoint.transform.position, NPC_BehaviourType.BloodEffect.transform.rotation);
                PoolManager.Pools["Projectiles"].Despawn(bloodEffect,0.5f);
            }
            Health -= DamageAmount;
        }
        // Else NPC doesn't have enough Health then make it 0 and Call Dead Method
        else
        {
            Health = 0;
            NPC_State.ChangeNPCState(NPCStates.Dead);
        }
    }

    /// <summary>
    /// Turns only around Y and keeps the current X and Z tilt. Needs TargetAI_T to be set, because
    /// it is dereferenced with no check.
    /// </summary>
    float LookAtTarget()
    {
        // Get Rotation
        Quaternion look = Quaternion.LookRotation(TargetAI_T.position - Self.position);
        //Then Find Fraction for rotaing it slowly
        float YRot = Mathf.Lerp(Self.rotation.eulerAngles.y, look.eulerAngles.y, Time.deltaTime  * lookAtSpeed);
        Self.rotation = Quaternion.Euler(new Vector3(Self.rotation.eulerAngles.x, YRot, Self.rotation.eulerAngles.z));
        //Returns an Angle to where spotlight is facing to compare with Look Angle
        Vector3 posToTarget = (TargetAI_T.position - Self.position).normalized;
        // Dot product of two unit vectors: 1 means facing the target, 0 means it is side-on, and
        // negative means it is behind. With AttackerAngle at 0.5, the unit only fires once the
        // target is within about 60 degrees of forward.
        angleToTarget = (Vector3.Dot(posToTarget, Self.forward));
        return angleToTarget;
    }
    /// <summary>
    /// Called repeatedly by the state machine. The shot timer advances only while the target is in
    /// range, and only while it lies inside AttackerAngle.
    /// </summary>
    public  void Attack()
    {
    
        if (TargetAI_T != null)
        {
            // First Call CallBack for Virtual CallBack
            NPC_Events.OnStartAttacking.Invoke();
            // For Refreshings Chase Method 
            pauseRoutine = false;
            // Clearing this ends the UpdateTarget loop after its current wait. Chase sets it true
            // again, but that does not restart a coroutine that has already exited; only
            // StartCoroutine does.
            updateTargetBool = false;
            // If Distance To target is <= than Attack Range
            if (DistanceToTarget() <= AttackRange)
            {
                // And When Angle To Target is > AttackerAngle
                if (LookAtTarget() > AttackerAngle)
                {
                    // Then Launch this method every 0.1f second until Attack Delay is reached
                    if (TargetAI_T != null && TargetAI_B != null)
                    {
                        // Each call adds 0.1 whatever the real elapsed time, so the shot timing
                        // depends on how often the state machine calls this. With AttackDelay 2, a
                        // shot fires every 20 calls.
                        AttackTime += 0.1f;
                        if (AttackTime >= AttackDelay)
                        {
                            // UnityEngine.Random.Range with int arguments excludes the maximum, so
                            // this picks 1 or 2 and switches between the two attack animations.
                            switch (Random.Range(1, 3))
                            {
                                case 1:
                                // The animator is left alone while either attack clip is still
                                // playing on layer 0, so a new attack never cuts off the one in
                                // progress. The shot below still fires.
                                if (!NPC_Anim.Anim.GetCurrentAnimatorStateInfo(0).IsName(NPC_Anim.AttackState))
                                {
                                    if (!NPC_Anim.Anim.GetCurrentAnimatorStateInfo(0).IsName(NPC_Anim.AttackState1))
                                    {
                                        NPC_Anim.UpdateAnimator(NPC_Anim.AttackState);
                                    }
                                }    
                                    break;
                                case 2:
                                    if (!NPC_Anim.Anim.GetCurrentAnimatorStateInfo(0).IsName(NPC_Anim.AttackState))
                                    {
                                        if (!NPC_Anim.Anim.GetCurrentAnimatorStateInfo(0).IsName(NPC_Anim.AttackState1))
                                        {
                                            NPC_Anim.UpdateAnimator(NPC_Anim.AttackState1);
                                        }
                                    }  
                                    break;
                            }
                        
                            AttackTime = 0;
                            // Fire Shot
                            NPC_Weapon.FireWeapon();
                            // Play Sound for Firing if any

                                if (Clip != null)
                                {
                                    Source.PlayOneShot(Clip);
                                }


                        }
                    }
                    // Change NPC To Search State
                    else
                    {
                        NPC_Mover.StopMovement();
                        NPC_State.ChangeNPCState(NPCStates.Search);
                    }
                }
            }
            // Change State to Chase if distance > Attack Range
            else if(DistanceToTarget()>AttackRange)
            {
                NPC_Mover.StartMovement(TargetAI_T,true,false,false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        // Change NPC To Search State
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    /// <summary>
    /// Fires once, then goes to Retreat. RetreatForwardCavalry relies on the RetreatPoint created
    /// here.
    /// </summary>
    public  void AttackCavalry()
    {
    
        if (TargetAI_T != null)
        {
            // First Call CallBack for Virtual CallBack
            NPC_Events.OnStartAttacking.Invoke();
            // For Refreshings Chase Method 
            pauseRoutine = false;
            updateTargetBool = false;
            // If Distance To target is <= than Attack Range
            if (DistanceToTarget() <= AttackRange)
            {
                // And When Angle To Target is > AttackerAngle
                if (LookAtTarget() > AttackerAngle)
                {
                    // Then Launch this method every 0.1f second until Attack Delay is reached
                    if (TargetAI_T != null && TargetAI_B != null)
                    {
                        AttackTime += 0.1f;
                        if (AttackTime >= AttackDelay)
                        {
                            AttackTime = 0;
                            // Fire Shot
                            NPC_Weapon.FireWeapon();
                            // Play Sound for Firing if any

                            if (Clip != null)
                            {
                                Source.PlayOneShot(Clip);
                            }

                            if (NPC_BehaviourType.RetreatPoint==null)
                            {
                                // This retreat point is offset along local X, while RetreatForward
                                // offsets along local Z.
                                var pos = new Vector3(Self.localPosition.x + NPC_BehaviourType.RetreatPointOffset, Self.localPosition.y, Self.localPosition.z);
                                NPC_BehaviourType.RetreatPoint = Instantiate(NPCManager.Instance.offsetPoint, Self).transform;
                                NPC_BehaviourType.RetreatPoint.localPosition = pos;
                            }
                            NPC_State.ChangeNPCState(NPCStates.Retreat);
                        }
                    }
                    // Change NPC To Search State
                    else
                    {
                        NPC_Mover.StopMovement();
                        NPC_State.ChangeNPCState(NPCStates.Search);
                    }
                }
            }
            // Change State to Chase if distance > Attack Range
            else if(DistanceToTarget()>AttackRange)
            {
                NPC_Mover.StartMovement(TargetAI_T,true,false,false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        // Change NPC To Search State
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    /// <summary>
    /// Melee or ranged shot with no retreat. After each shot, FilterKamikaze may kill the unit.
    /// </summary>
    public void AttackRanged()
    {
    
        if (TargetAI_T != null)
        {
            // First Call CallBack for Virtual CallBack
            NPC_Events.OnStartAttacking.Invoke();
            // For Refreshings Chase Method 
            pauseRoutine = false;
            updateTargetBool = false;
            // If Distance To target is <= than Attack Range
            if (DistanceToTarget() <= AttackRange)
            {
                // And When Angle To Target is > AttackerAngle
                if (LookAtTarget() > AttackerAngle)
                {
                    // Then Launch this method every 0.1f second until Attack Delay is reached
                    if (TargetAI_T != null && TargetAI_B != null)
                    {
                        AttackTime += 0.1f;
                        // Fires once AttackTime passes 85% of AttackDelay instead of all of it.
                        // With AttackDelay 2 and 0.1 added per call, that takes about 18 calls
                        // instead of 20.
                        if ((AttackTime/AttackDelay)>0.85f)
                        {
                            switch (Random.Range(1, 3))
                            {
                                case 1:
                                    NPC_Anim.UpdateAnimator(NPC_Anim.AttackState);
                                    AttackTime = 0;
                                    // Fire Shot
                                    NPC_Weapon.FireWeapon();
                                    FilterKamikaze();
                                    // Play Sound for Firing if any
                                    if (Clip != null)
                                    {
                                        Source.PlayOneShot(Clip);
                                    }
                                    break;	
                                case 2:
                                    NPC_Anim.UpdateAnimator(NPC_Anim.AttackState1);
                                    AttackTime = 0;
                                    // Fire Shot
                                    NPC_Weapon.FireWeapon();
                                    FilterKamikaze();
                                    // Play Sound for Firing if any

                                    if (Clip != null)
                                    {
                                        Source.PlayOneShot(Clip);
                                    }
                                    break;
                            }
                   
                        }
                    }
                    // Change NPC To Search State
                    else
                    {
                        NPC_Mover.StopMovement();
                        NPC_State.ChangeNPCState(NPCStates.Search);
                    }
                }
            }
            // Change State to Chase if distance > Attack Range
            else if(DistanceToTarget()>AttackRange)
            {
                NPC_Mover.StartMovement(TargetAI_T,true,false,false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        // Change NPC To Search State
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }

    public  void AttackAir()
    {
    
        if (TargetAI_T != null)
        {
            // First Call CallBack for Virtual CallBack
            NPC_Events.OnStartAttacking.Invoke();
            // For Refreshings Chase Method 
            pauseRoutine = false;
            updateTargetBool = false;
            // If Distance To target is <= than Attack Range
            if (DistanceToTarget() <= AttackRange)
            {
                // And When Angle To Target is > AttackerAngle
                if (LookAtTarget() > AttackerAngle)
                {
                    // Then Launch this method every 0.1f second until Attack Delay is reached
                    if (TargetAI_T != null && TargetAI_B != null)
                    {
                        AttackTime += 0.1f;
                        // The attack animation starts from 85% of the delay, so it is already
                        // playing when the shot fires below at 100%.
                        if ((AttackTime/AttackDelay)>0.85f)
                        {
                            switch (Random.Range(1, 3))
                            {
                                case 1:
                                    NPC_Anim.UpdateAnimator(NPC_Anim.AttackState);
                                    break;	
                                case 2:
                                    NPC_Anim.UpdateAnimator(NPC_Anim.AttackState1);
                                    break;
                            }
                        }
                        // The shot fires only when the full delay is reached. After firing, the
                        // unit switches straight to Retreat, so an air unit makes one pass per
                        // attack.
                        if (AttackTime >= AttackDelay)
                        {
                            AttackTime = 0;
                            // Fire Shot
                            NPC_Weapon.FireWeapon();
                            // Play Sound for Firing if any

                            if (Clip != null)
                            {
                                Source.PlayOneShot(Clip);
                            }
                            NPC_State.ChangeNPCState(NPCStates.Retreat);

                        }
                    }
                    // Change NPC To Search State
                    else
                    {
                        NPC_Mover.StopMovement();
                        NPC_State.ChangeNPCState(NPCStates.Search);
                    }
                }
            }
            // Change State to Chase if distance > Attack Range
            else if(DistanceToTarget()>AttackRange)
            {
                NPC_Mover.StartMovement(TargetAI_T,true,false,false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        // Change NPC To Search State
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }
    
    public void AttackCars()
    {
    
        if (TargetAI_T != null)
        {
            // First Call CallBack for Virtual CallBack
            NPC_Events.OnStartAttacking.Invoke();
            // For Refreshings Chase Method 
            pauseRoutine = false;
            updateTargetBool = false;
            // If Distance To target is <= than Attack Range
            if (DistanceToTarget() <= AttackRange)
            {
                // And When Angle To Target is > AttackerAngle
                if (LookAtTarget() > AttackerAngle)
                {
                    // Then Launch this method every 0.1f second until Attack Delay is reached
                    if (TargetAI_T != null && TargetAI_B != null)
                    {
                        AttackTime += 0.1f;
                        // Counts up at the same 0.1 rate as AttackTime, but is reset only when the
                        // unit retreats. With AttackDelay 2, retreatdelay is 4, so the unit
                        // retreats after 40 calls whether or not it has fired.
                        retreatdelaycounter +=0.1f;
                        // As in AttackAir, the animation leads the shot by the last 15% of the
                        // delay.
                        if ((AttackTime/AttackDelay)>0.85f)
                        {
                            switch (Random.Range(1, 3))
                            {
                                case 1:
                                    NPC_Anim.UpdateAnimator(NPC_Anim.AttackState);
                                    break;	
                                case 2:
                                    NPC_Anim.UpdateAnimator(NPC_Anim.AttackState1);
                                    break;
                            }
                        }
                        // Then Launch this method every 0.1f second until Attack Delay is reached
                        if (AttackTime >= AttackDelay)
                        {
                    
                            AttackTime = 0;
                            // Fire Shot
                            NPC_Weapon.FireWeapon();
                            // Play Sound for Firing if any

                            if (Clip != null)
                            {
                                Source.PlayOneShot(Clip);
                            }
                        }
                        
                        // Checked separately from the fire timer, so a retreat can happen in the
                        // same call as a shot or between shots.
                        if(retreatdelaycounter>=retreatdelay)
                        {
                            retreatdelaycounter = 0;
                            NPC_State.ChangeNPCState(NPCStates.Retreat);
                        }
                    }
                    // Change NPC To Search State
                    else
                    {
                        NPC_Mover.StopMovement();
                        NPC_State.ChangeNPCState(NPCStates.Search);
                    }
                }
            }
            // Change State to Chase if distance > Attack Range
            else if(DistanceToTarget()>AttackRange)
            {
                NPC_Mover.StartMovement(TargetAI_T,true,false,false);
                NPC_State.ChangeNPCState(NPCStates.Chase);
            }
        }
        // Change NPC To Search State
        else
        {
            NPC_Mover.StopMovement();
            NPC_State.ChangeNPCState(NPCStates.Search);
        }
    }

    /// <summary>
    /// Kamikaze units die right after their shot. Units of every other era are left alone.
    /// </summary>
    public void FilterKamikaze()
    {
        switch (NPC_BehaviourType.Era)
        {
            case NPCEra.Kamikaze:
                NPC_State.ChangeNPCState(NPCStates.Dead);
                break;
        }

    }

    /// <summary>
    /// Each call adds 0.1 to cooldown. With a retreatCoolDown of 3, the unit returns to Search
    /// after 30 calls.
    /// </summary>
    public void RetreatForward()
    {
        // Refresh Attacker list and change it into empty list 
        RefreshAttackersList();
        // Set the attacker list to null and free memory
        NPCAttackers.TrimExcess();
        // The attacker list is emptied on every retreat call, so attackers registered during a
        // retreat are dropped.
        NPCAttackers.Clear();
        CurrentAttackers = 0;
        // Increase Cooldown
        NPC_BehaviourType.cooldown += 0.1f;
        
        // If Retreat Point is null find a new one according to attributes and ChangeState and Update Climbing Animation
        if (NPC_BehaviourType.RetreatPoint==null)
        {
            var pos = new Vector3(Self.localPosition.x, Self.localPosition.y, Self.localPosition.z + NPC_BehaviourType.RetreatPointOffset);
            NPC_BehaviourType.RetreatPoint = Instantiate(NPCManager.Instance.offsetPoint, Self).transform;
            NPC_BehaviourType.RetreatPoint.localPosition = pos;
            // The point is placed while it is a child of the unit, then detached. This keeps it
            // fixed in the world instead of moving with the unit.
            NPC_BehaviourType.RetreatPoint.parent = null;
            NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
            NPC_Mover.StartMovement(NPC_BehaviourType.RetreatPoint,true,false,false);
            if (NPC_BehaviourType.Type == NPCTypes.AirWithContinueFire)
            {
            NPC_Mover.RotateSpeed = NPC_BehaviourType.rotatespeed;
            }
        }

        // Else When Cool Down is Reached Refresh Values and Change State to Search
        if(NPC_BehaviourType.cooldown>=NPC_BehaviourType.retreatCoolDown)
        {
            NPC_BehaviourType.cooldown = 0;
            NPC_State.ChangeNPCState(NPCStates.Search);
            // RetreatPoint must still exist here and must carry DestroyObject. It is cleared
            // afterwards so that the next retreat makes a fresh one.
            NPC_BehaviourType.RetreatPoint.GetComponent<DestroyObject>().DestroyItself();
            NPC_BehaviourType.RetreatPoint = null;
        }
    }
    public void RetreatForwardCavalry()
    {
        // Refresh Attacker list and change it into empty list 
        RefreshAttackersList();
        // Set the attacker list to null and free memory
        NPCAttackers.TrimExcess();
        NPCAttackers.Clear();
        CurrentAttackers = 0;
        // Increase Cooldown
        NPC_BehaviourType.cooldown += 0.1f;
        
        // Needs RetreatPoint to have been set, here by AttackCavalry. It is never created in this
        // method.
        NPC_BehaviourType.RetreatPoint.parent = null;
        NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
        NPC_Mover.StartMovement(NPC_BehaviourType.RetreatPoint,true,false,false);
        if (NPC_BehaviourType.Type == NPCTypes.AirWithContinueFire)
        {
            NPC_Mover.RotateSpeed = NPC_BehaviourType.rotatespeed;
        }

        // Else When Cool Down is Reached Refresh Values and Change State to Search
        if(NPC_BehaviourType.cooldown>=NPC_BehaviourType.retreatCoolDown)
        {
            NPC_BehaviourType.cooldown = 0;
            NPC_State.ChangeNPCState(NPCStates.Search);
            NPC_BehaviourType.RetreatPoint.GetComponent<DestroyObject>().DestroyItself();
            NPC_BehaviourType.RetreatPoint = null;
        }
    }
    /// <summary>
    /// Flies to LandingPoint and starts FlyDown once within 0.2 units on both X and Z. Height is
    /// ignored for this check.
    /// </summary>
    public void RetreatForwardGoesDown()
    {
        // Refresh Attacker list and change it into empty list 
        RefreshAttackersList();
        // Set the attacker list to null and free memory
        NPCAttackers.TrimExcess();
        NPCAttackers.Clear();
        CurrentAttackers = 0;
        
        NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
        NPC_Mover.StartMovement(NPC_BehaviourType.LandingPoint,true,false,false);
        if (NPC_BehaviourType.Type == NPCTypes.AirWithContinueFire)
        {
            NPC_Mover.RotateSpeed = NPC_BehaviourType.rotatespeed;
        }

        if(NPC_BehaviourType.LandingPoint!=null)
        {
            if(Mathf.Abs(NPC_BehaviourType.LandingPoint.position.x-Self.position.x) < 0.2f)
            {
                if (Mathf.Abs(NPC_BehaviourType.LandingPoint.position.z - Self.position.z) < 0.2f)
                {
                    NPC_State.ChangeNPCState(NPCStates.FlyDown);
                }
            }
        }
    }
    public void RetreatBackward()
    {
        // Refresh Attacker list and change it into empty list 
        RefreshAttackersList();
        // Set the attacker list to null and free memory
        NPCAttackers.TrimExcess();
        NPCAttackers.Clear();
        CurrentAttackers = 0;
        // Increase Cooldown
        NPC_BehaviourType.cooldown += 0.1f;
        
        // If Retreat Point is null find a new one according to attributes and ChangeState and Update Climbing Animation
        if (NPC_BehaviourType.RetreatPoint==null)
        {
            var pos = new Vector3(Self.localPosition.x, Self.localPosition.y, Self.localPosition.z  - NPC_BehaviourType.RetreatPointOffset);
            NPC_BehaviourType.RetreatPoint = Instantiate(NPCManager.Instance.offsetPoint, Self).transform;
            NPC_BehaviourType.RetreatPoint.localPosition = pos;
            NPC_BehaviourType.RetreatPoint.parent = null;
            NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
            // Unlike RetreatForward, this moves to the point with the first movement flag set to
            // false.
            NPC_Mover.StartMovement(NPC_BehaviourType.RetreatPoint,false,false,false);
        }

        // Else When Cool Down is Reached Refresh Values and Change State to Search
        if(NPC_BehaviourType.cooldown>=NPC_BehaviourType.retreatCoolDown)
        {
            NPC_BehaviourType.cooldown = 0;
            NPC_State.ChangeNPCState(NPCStates.Search);
            NPC_BehaviourType.RetreatPoint.GetComponent<DestroyObject>().DestroyItself();
            NPC_BehaviourType.RetreatPoint = null;
        }
    }

    /// <summary>
    /// Moves the unit to the StayInAir tier, then restarts the battle loop. Stopping the old
    /// coroutines first keeps the two loops from running at once.
    /// </summary>
    public void ChangeRetreatType()
    {
        NPC_BehaviourType.Tier = AirForceTier.StayInAir;
        transform.SetParent(null);
        NPC_State.StopAllCoroutines();
        NPC_State.StartBattle();
    }
    private void DeactiveMesh(List<MeshRenderer> mesh_render,List<SkinnedMeshRenderer> skin_meshed)
    {
        for (int i = 0; i < mesh_render.Count; i++)
        {
            mesh_render[i].enabled = false;
        }
        for (int i = 0; i < skin_meshed.Count; i++)
        {
            skin_meshed[i].enabled = false;
        }
    }
    /// <summary>
    /// Death order: notify listeners, free the target, play the death visuals, unregister from
    /// NPCManager, end the battle for this unit, then stop movement and hand over to the state
    /// manager.
    /// </summary>
    public  void Dead()
    {
        // For OnDeaths CallBack
        NPC_Events.OnDead.Invoke();

        // If attacker's target is not null then remove the attacker from that target
        if (TargetAI_B)
        {
            // Takes this unit off its target's attacker list, so the target's count drops by one.
            TargetAI_B.RemoveAttacker(this);
        }

        // If NPCDeadEffect is by Animation then Update Animations to Dead and Add Death Movement Script
        switch (NPC_BehaviourType.DeadEffect)
        {
            case DeadType.ByAnimation:
                NPC_Anim.UpdateAnimator(NPC_Anim.DeathState);
                gameObject.AddComponent<DeathMovement>();
                break;
            case DeadType.ByRagdoll:
                {
                        // The live model is hidden and a ragdoll is spawned in its place. The
                        // ragdoll takes the team colours for CharacterId.
                        DeactiveMesh(mesh_renderer,skin_mesh);
                        var child = Instantiate(NPC_BehaviourType.RagDoll, transform.position, transform.rotation);
                        List<SkinnedMeshRenderer> childskin_mesh = new List<SkinnedMeshRenderer>();
                        List<MeshRenderer> childmesh_renderer = new List<MeshRenderer>();
                        child.GetComponentsInChildren(childskin_mesh);
                        child.GetComponentsInChildren(childmesh_renderer);
                        ChangeMaterial(childmesh_renderer,childskin_mesh,CharacterId);
                }
                break;
            case DeadType.ByReplacingObject:
                {
                    var children = Instantiate(NPC_BehaviourType.DeadReplacement, transform.position, transform.rotation);
                    List<SkinnedMeshRenderer> childskin_mesh = new List<SkinnedMeshRenderer>();
                    List<MeshRenderer> childmesh_renderer = new List<MeshRenderer>();
                    children.GetComponentsInChildren(childskin_mesh);
                    children.GetComponentsInChildren(childmesh_renderer);
                    ChangeMaterial(childmesh_renderer,childskin_mesh,CharacterId);
                    gameObject.AddComponent<DeathMovement>();
                    break;
                }
            case DeadType.ByThrowingChild:
                // Set parent to null from this child
                NPC_BehaviourType.ChildThrowing.transform.SetParent(null);
                // To Activate Physics, add RigidBody
                NPC_BehaviourType.ChildThrowing.AddComponent<Rigidbody>();
                NPC_BehaviourType.ChildThrowing.AddComponent<BoxCollider>();
                // Apply Some force through out all direction
                NPC_BehaviourType.ChildThrowing.GetComponent<Rigidbody>().AddForce(new Vector3(0,1,-1) * 5, ForceMode.Impulse);
                NPC_BehaviourType.ChildThrowing.GetComponent<Rigidbody>().AddTorque(new Vector3(1,0,1) * 5, ForceMode.Impulse);
                // Add Constant Force (Gravity)
                NPC_BehaviourType.ChildThrowing.AddComponent<ConstantForce>();
                // A near-zero downward pull. The Rigidbody's own gravity still applies.
                NPC_BehaviourType.ChildThrowing.GetComponent<ConstantForce>().force = new Vector3(0,-1e-8f,0);
                // The collider is added but disabled, so the thrown child does not collide with
                // anything.
                NPC_BehaviourType.ChildThrowing.GetComponent<BoxCollider>().enabled = false;
                // Add Death Movement Script
                gameObject.AddComponent<DeathMovement>();
                break;
        }
        
            if (NPC_BehaviourType.Particle!=null)
            {
                PoolManager.Pools["Projectiles"].Spawn(NPC_BehaviourType.Particle, transform.position, Quaternion.identity);
            }
            
        // Unregistered here so that no other unit picks this one as its nearest target.
        NPCManager.Instance.RemoveFromNPCList(Team,this, Self);
        
        NPCManager.Instance.EndBattle(this);
        
        NPC_Mover.MoverDead();
        
        NPC_State.NPCDead(NPC_State,this,NPC_Mover,NPC_Anim,NPC_Weapon,NPC_BehaviourType,NPC_Events);
    }
    
    /// <summary>
    /// Air death: detaches ChildThrowing and throws it with physics. Torque is applied only when
    /// ApplyTorqueOnDead is set.
    /// </summary>
    public  void DeadAir()
    {
        // For OnDeaths CallBack
        NPC_Events.OnDead.Invoke();
        
        if (TargetAI_B)
        {
            TargetAI_B.RemoveAttacker(this);
        }
        // Set parent to null from this child
        NPC_BehaviourType.ChildThrowing.transform.SetParent(null);
        // To Activate Physics, add RigidBody

        NPC_BehaviourType.ChildThrowing.AddComponent<Rigidbody>();
        // Apply Some force through out all direction
        NPC_BehaviourType.ChildThrowing.GetComponent<Rigidbody>().AddForce(new Vector3(0,1,-1) * 5, ForceMode.Impulse);
        if (NPC_BehaviourType.ApplyTorqueOnDead)
        {
            NPC_BehaviourType.ChildThrowing.GetComponent<Rigidbody>().AddTorque(new Vector3(1,0,1) * 5, ForceMode.Impulse);
        }
      
        if (NPC_BehaviourType.Particle!=null)
        {
            PoolManager.Pools["Projectiles"].Spawn(NPC_BehaviourType.Particle, transform.position, Quaternion.identity);
        }
        NPCManager.Instance.RemoveFromNPCList(Team,this, Self);

        NPCManager.Instance.EndBattle(this);

        NPC_Mover.MoverDead();
        NPC_State.NPCDeadAirPlaneDragon(NPC_State,this,NPC_Mover,NPC_Anim,NPC_Weapon,NPC_BehaviourType,NPC_Events);
    }

    #endregion


    /// <summary>
    /// Tints using GameMeta entry num, which must be a valid index into the meta list.
    /// MeshRenderers are replaced only when their material name lacks "_Edit", and
    /// SkinnedMeshRenderers only when it contains "_Edit".
    /// </summary>
    void ChangeMaterial(List<MeshRenderer> mesh_render,List<SkinnedMeshRenderer> skin_meshed, int num)
    {
        for (int i = 0; i < mesh_render.Count; i++)
        {
            switch (Team)
            {
                case NPCTeams.TeamA:
                    // Reading .material gives a per-renderer instance, so each unit's tint is
                    // independent of the others.
                    if (!mesh_render[i].material.name.Contains("_Edit"))
                    {
                        mesh_render[i].material = GameMeta.GetMetaList()[num].TeamA;
                    }
                    break;
                case NPCTeams.TeamB:
                    if (!mesh_render[i].material.name.Contains("_Edit"))
                    {
                        mesh_render[i].material = GameMeta.GetMetaList()[num].TeamB;
                    }
                    break;

            }
        }
        
        for (int i = 0; i < skin_meshed.Count; i++)
        {
            switch (Team)
            {
                case NPCTeams.TeamA:
                    if (skin_meshed[i].material.name.Contains("_Edit"))
                    {
                        skin_meshed[i].material = GameMeta.GetMetaList()[num].TeamA;
                    }
                    break;
                case NPCTeams.TeamB:
                    if (skin_meshed[i].material.name.Contains("_Edit"))
                    {
                        skin_meshed[i].material = GameMeta.GetMetaList()[num].TeamB;
                    }
                    break;

            }


        }
    }
    

    /// <summary>
    /// Same rules as the overload above, but the colours come from the player's meta during
    /// placement.
    /// </summary>
    void ChangeMaterial(List<MeshRenderer> mesh_render,List<SkinnedMeshRenderer> skin_meshed)
    {
        for (int i = 0; i < mesh_render.Count; i++)
        {
            switch (Team)
            {
                case NPCTeams.TeamA:
                    if (!mesh_render[i].material.name.Contains("_Edit"))
                    {
                        mesh_render[i].material = GameManager.Instance.MetaOfPlayer.TeamA;
                    }
                    break;
                case NPCTeams.TeamB:
                    if (!mesh_render[i].material.name.Contains("_Edit"))
                    {
                        mesh_render[i].material = GameManager.Instance.MetaOfPlayer.TeamB;
                    }
                    break;

            }
        }
        
        for (int i = 0; i < skin_meshed.Count; i++)
        {
            switch (Team)
            {
                case NPCTeams.TeamA:
                    if (skin_meshed[i].material.name.Contains("_Edit"))
                    {
                        skin_meshed[i].material = GameManager.Instance.MetaOfPlayer.TeamA;
                    }
                    break;
                case NPCTeams.TeamB:
                    if (skin_meshed[i].material.name.Contains("_Edit"))
                    {
                        skin_meshed[i].material = GameManager.Instance.MetaOfPlayer.TeamB;
                    }
                    break;

            }


        }
    }

    /// <summary>
    /// Same yaw-only turn as LookAtTarget, but toward any transform and at a caller-given speed.
    /// Returns no angle.
    /// </summary>
    public void LookAtCustom(float LookSpeed, Transform target)
    {
        // Get Rotation
        Quaternion look = Quaternion.LookRotation(target.position - Self.position);
        //Then Find Fraction for rotaing it slowly
        float YRot = Mathf.Lerp(Self.rotation.eulerAngles.y, look.eulerAngles.y, Time.deltaTime  * LookSpeed);
        Self.rotation = Quaternion.Euler(new Vector3(Self.rotation.eulerAngles.x, YRot, Self.rotation.eulerAngles.z));
    }
    
    #region Data Manipulation Methods
    
    /// <summary>
    /// Each add raises CurrentAttackers by one. Adding the same attacker twice counts it twice.
    /// </summary>
    public  void AssignAttacker(Transform Attacker_Transform, NPCBehaviour Attacker_Behaviour)
    {
        NPCAttackers.Add(new NPCs(Attacker_Behaviour,Attacker_Transform));
        CurrentAttackers++;
    }
    
    public void RemoveAttacker(NPCBehaviour Attacker)
    {
        // Backwards, so removing an entry skips none after it.
        for (int i = NPCAttackers.Count - 1; i >= 0; i--)
        {
            // Matches by reference through Equals. An entry whose AI has been destroyed will not
            // match any live attacker.
            if (NPCAttackers[i].AI.Equals(Attacker))
            {

                NPCAttackers.RemoveAt(i);
                CurrentAttackers--;
            }
        }
    }
    
    // Clear Attacker List if it has some element in it
    public void ClearAttackerList()
    {
        NPCAttackers.TrimExcess();
        NPCAttackers.Clear();
        CurrentAttackers = 0;
    }
    #endregion



}
