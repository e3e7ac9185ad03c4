using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A per-unit state machine driven by the FSM coroutine. The isIdle, isSearching, isChasing and
/// isAttacking flags make each state's entry work run once.
/// </summary>
public class AIBehaviour : MonoBehaviour
{
    public enum States
    {
        IDLE,
        SEARCHING,
        CHASING,
        ATTACKING,
        DEAD
    }

    #region AI Stats

    [Header("Identity")]
    public int ID;
    public int Row;
    public int Column;
    public Teams Team;

    [Header("AI Properties")]
    public States AIState;
    public GameObject DeadReplacement;
    public float CurrentAttackers;

    [Header("Attributes")]
    public float HP = 100;

    [Header("Movement")]
    public float MoveSpeed = 2;
    public float RotateSpeed = 5;
    /// <summary>
    /// Compared against squared distance, so a value of 4 means attacking within 2 units.
    /// </summary>
    [Range(0, 1500)]
    public float AttackRange = 0.2f;

    [Header("Attack")]
    public float MaxAttackers = 3;
    public float MinAttackDelay = 0.2f;
    public float MaxAttackDelay = 2;
    public bool isAlive = true;

    [Header("Animator States")]
    public string IdleState;
    public string ChaseState;
    public string[] AttackState;
    public string GetHitState;
    public string[] DeathState;

    #endregion AI Stats

    #region private variables

    public Transform Target;
    private Transform Self;
    private Animator Anim;
    private AIWeapon Weapon;
    private NavMeshAgent Agent;
    private NavMeshObstacle Obstacle;
    private AIMovement Character;
    private BattleManager BM;
    private MatrixGrid MG;
    private SkinnedMeshRenderer[] Meshes;
    private LostPolygon.SwiftShadows.SwiftShadow Shadow;

    public AIBehaviour TargetAI;
    public List<AIBehaviour> AIAttackers;

    /// <summary>
    /// One cached wait is reused on every FSM tick instead of allocating a new one each loop.
    /// </summary>
    private WaitForSeconds StateDelay = new WaitForSeconds(0.01f);

    private bool isIdle, isSearching, isChasing, isAttacking;

    public float DistanceToTarget;
    private float FacingDot;
    private float AttackAnimTime;

    #endregion private variables

    #region default unity methods

    /// <summary>
    /// This method is called by unity, and grabs all the
    /// necessary components, disables the animator and sets the
    /// skinned mesh renderers.
    /// </summary>
    private void Start()
    {   
        Self = GetComponent<Transform>();
        Anim = GetComponent<Animator>();
        Weapon = GetComponentInChildren<AIWeapon>();
        Agent = GetComponent<NavMeshAgent>();
        Obstacle = GetComponent<NavMeshObstacle>();
        Character = GetComponent<AIMovement>();
        BM = FindObjectOfType<BattleManager>();
        MG = BM.gameObject.GetComponent<MatrixGrid>();
        Meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        Shadow = GetComponentInChildren<LostPolygon.SwiftShadows.SwiftShadow>();

        // The animator stays off until InitCharacter turns it on after a random delay, so units do
        // not all start in step.
        Anim.enabled = false;

        isAlive = true;
        Agent.speed = MoveSpeed;
        Agent.angularSpeed = RotateSpeed;
        Agent.updatePosition = true;
        // The agent does not turn the unit; LookAtTarget and AIMovement handle facing.
        Agent.updateRotation = false;

        InitializeTeamAttributes();

        // Must follow InitializeTeamAttributes, which sets the TargetMask this converts into a
        // layer mask.
        Weapon.InitializeWeapon();

        ChangeAIState(States.IDLE);

        // Registers this unit under its team; Dead removes it again.
        BM.AddToList(Team, this);

        StartCoroutine(InitCharacter());
    }

    #endregion default unity methods

    #region private methods

    /// <summary>
    /// Initialize the team in which this AI will spawn on.
    /// </summary>
    private void InitializeTeamAttributes()
    {
        switch (Team)
        {
            case Teams.TEAM_A:
                // The layer set here and the opposing mask name must agree with the project layer
                // settings, or the teams cannot hit each other.
                gameObject.layer = 8;
                Weapon.TargetMask = "TeamB";
                break;
            case Teams.TEAM_B:
                gameObject.layer = 9;
                Weapon.TargetMask = "TeamA";
                break;
        }

        // Team colour goes only on a child named Body; without one, the unit keeps its default
        // material.
        if (gameObject.transform.FindChild("Body"))
        {
            gameObject.transform.FindChild("Body").GetComponent<SkinnedMeshRenderer>().material = BM.ChangeTeamColor(Team);
        }
        else
        {
            Debug.Log("Body not found in" + gameObject.name);
        }
    }

    /// <summary>
    /// Initialize the AI character after a random delay.
    /// </summary>
    IEnumerator InitCharacter()
    {
        // Float overload: waits between 1 and 2.5 seconds.
        float InitDelay = Random.Range(1, 2.5f);

        yield return new WaitForSeconds(InitDelay);

        Anim.enabled = true;

        StartCoroutine(FSM());

        float SearchDelay = Random.Range(0, 1f);

        yield return new WaitForSeconds(SearchDelay);

        ChangeAIState(States.SEARCHING);
    }

    /// <summary>
    /// Enumerator that keeps track and loops depending on the
    /// current state of the AI.
    /// </summary>
    /// <returns>StateDelay - A small time to avoid maximum recursion errors</returns>
    IEnumerator FSM()
    {
        // Stops once Dead clears isAlive.
        while (isAlive)
        {
            switch (AIState)
            {
                case States.IDLE:
                    Idle();
                    break;
                case States.SEARCHING:
                    Searching();
                    break;
                case States.CHASING:
                    Chasing();
                    break;
                case States.ATTACKING:
                    Attacking();
                    break;
                case States.DEAD:
                    Dead();
                    break;
                default:
                    break;
            }

            yield return StateDelay;
        }
    }

    /// <summary>
    /// Idle state to force the AI to stop and rest.
    /// </summary>
    private void Idle()
    {
        if(!isIdle)
        {
            isIdle = true;
            TargetAI = null;

            UpdateAnimator(IdleState);

            ToggleAgent(false);

            StopCoroutine(StartAttack());
        }
    }

    /// <summary>
    /// Search for a target and go into the chase state if it finds any target.
    /// If it doesnt find any targets, then it stays in the search state and keeps looking.
    /// </summary>
    private void Searching()
    {
        // isSearching keeps a second RestartSearch loop from starting on later ticks.
        if(!Target && !isSearching)
        {
            StopCoroutine(StartAttack());

            isSearching = true;
            isIdle = false;
            
            ToggleAgent(false);

            LookForTarget();

            if(Target)
            {
                isSearching = false;
                StopCoroutine(StartAttack());
                ChangeAIState(States.CHASING);
            }
            else if(!Target)
            {
                isSearching = true;
                
                UpdateAnimator(IdleState);

                StartCoroutine(RestartSearch());
            }
        }
    }

    /// <summary>
    /// Chase state where the AI proceeds to chase his designated or closest enemy.
    /// </summary>
    private void Chasing()
    {
        if(Target && !isChasing)
        {
            isIdle = false;
            isChasing = true;
            isSearching = false;

            UpdateAnimator(ChaseState);
        }
        else if(!Target && isChasing)
        {
            isChasing = false;

            UpdateAnimator(IdleState);

            ChangeAIState(States.SEARCHING);
        }

        // CalculateDistance returns squared distance.
        if(Target && CalculateDistance() > AttackRange)
        {
            // Each tick re-aims the path at the target's current position and steps the character.
            ToggleAgent(true);
            UpdateAnimator(ChaseState);
        }
        else if(Target && CalculateDistance() <= AttackRange)
        {
            isChasing = false;

            ToggleAgent(false);

            ChangeAIState(States.ATTACKING);
        }
    }

    /// <summary>
    /// Attack state, where the AI laucnchs an attack if he is close enough,
    /// otherwise go into chase state.
    /// </summary>
    private void Attacking()
    {
        // isAttacking keeps a single StartAttack loop running.
        if(Target && !isAttacking)
        {
            isAttacking = true;

            ToggleAgent(false);

            StartCoroutine(StartAttack());
        }
        else if(!Target)
        {
            UpdateAnimator(IdleState);

            ChangeAIState(States.SEARCHING);
        }
    }

    /// <summary>
    /// Check if the target and attackers are null or not, if they are,
    /// reset those variable so that the AI can find a new enemy.
    /// </summary>
    private void AttackersNullCheck()
    {

        // Unity's == null is also true once the target object has been destroyed, which is how a
        // dead target is noticed here.
        if (TargetAI == null)
        {
            TargetAI = null;

            Target = null;

            ChangeAIState(States.SEARCHING);

            UpdateAnimator(IdleState);
        }

        for (int i = 0; i < AIAttackers.Count; i++)
        {
            if (AIAttackers[i] == null)
            {
                AIAttackers.RemoveAt(i);
                CurrentAttackers--;
                i = -1;
            }
        }

        // Keeps the counter at zero once no attackers remain.
        if(AIAttackers.Count == 0)
        {
            CurrentAttackers = 0;
        }
    }

    /// <summary>
    /// Coroutine that loops through the search state until 
    /// a target is found.
    /// </summary>
    IEnumerator RestartSearch()
    {
        isAttacking = false;
        TargetAI = null;

        while (isSearching)
        {
            ChangeAIState(States.SEARCHING);

            AttackersNullCheck();

            if (LookForTarget())
            {
                UpdateAnimator(IdleState);
                ChangeAIState(States.CHASING);
                StopCoroutine(RestartSearch());
            }

            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// If an enemy has not already been set as a target, this method will find
    /// the nearest enemy and set it as the target.
    /// </summary>
    private bool LookForTarget()
    {
        // With no attackers, pick the nearest enemy. Otherwise turn on the first attacker and join
        // its attacker list, counting this unit only once.
        if(AIAttackers.Count == 0)
        {
            Target = BM.FindNearestTarget(Self, Team, this);
        }
        else if (AIAttackers[0] != null)
        {
            Target = AIAttackers[0].transform;
            TargetAI = AIAttackers[0];

            if (!TargetAI.AIAttackers.Contains(this))
            {
                TargetAI.CurrentAttackers++;
                TargetAI.AIAttackers.Add(this);
            }

        }
        else
        {
            // Drops a destroyed first attacker, then falls back to the nearest enemy.
            AIAttackers.RemoveAt(0);
            Target = BM.FindNearestTarget(Self, Team, this);
        }

        if (Target == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Launch attack method to continuously attack, until the
    /// hit points of the target or the attacker become zero.
    /// </summary>
    IEnumerator StartAttack()
    {
        while (isAttacking)
        {
            float AttackDelay = Random.Range(MinAttackDelay, MaxAttackDelay);

            // The int overload excludes the maximum, so the index stays inside AttackState, which
            // must hold at least one name.
            int AttackStateIndex = Random.Range(0, AttackState.Length);

            if (Target && TargetAI.isAlive)
            {
                if (CalculateDistance() <= AttackRange)
                {
                    // A dot product above 0.9 means facing within about 25.8 degrees. LookAtTarget
                    // also turns the unit a little on each call.
                    if (LookAtTarget() > 0.9f)
                    {
                        UpdateAnimator(AttackState[AttackStateIndex]);

                        AttackAnimTime = Anim.GetCurrentAnimatorStateInfo(0).length;

                        Weapon.FireWeapon(AttackAnimTime);
                    }
                }
                else if (CalculateDistance() > AttackRange)
                {
                    isAttacking = false;
                    ChangeAIState(States.CHASING);
                    StopCoroutine(StartAttack());
                }

            }
            else if (!Target || !TargetAI.isAlive)
            {
                ChangeAIState(States.SEARCHING);

                isAttacking = false;
            }

            AttackersNullCheck();

            // An ended attack stops this loop now, so the next attack starts a loop of its own.
            if (!isAttacking) yield break;

            yield return new WaitForSeconds(AttackDelay);
        }
    }

    /// <summary>
    /// Receive damage function that the enemies will call
    /// when they hit the local AI, which should kill it.
    /// </summary>
    /// <param name="DamageAmount">Amount subtracted from the HP of the AI</param>
    public void ReceiveDamage(float DamageAmount)
    {
        // Further hits on a unit at zero only set DEAD again; Dead ignores repeats through
        // isAlive.
        if (HP <= 0) 
        {
            ChangeAIState(States.DEAD);
            return;
        }

        // Damage that would reach zero clamps HP to 0 and kills. For example, HP 8 hit for 10
        // leaves HP 0 and sets DEAD. Only surviving hits play the hit animation.
        if (HP - DamageAmount > 0)
        {
            HP -= DamageAmount;

            UpdateAnimator(GetHitState);
        }
        else
        {
            HP = 0;
            ChangeAIState(States.DEAD);
        }
    }

    /// <summary>
    /// Dead state to reset any target or attackers,
    /// spawn the dead replacement object and destroy the AI.
    /// </summary>
    private void Dead()
    {
        // DEAD takes effect only when the FSM loop next calls this.
        if (isAlive)
        {
            isAlive = false;

            BM.RemoveFromList(Team, this);

            // A unit that dies while searching has no TargetAI to leave.
            if (TargetAI != null)
            {
                BM.DecreaseAttacker(this, TargetAI);
            }

            MG.RemoveFromGrid(Row, Column, Team);

            int DeathStateIndex = Random.Range(0, DeathState.Length);

            // Stops the FSM, attack and search loops, so none of them can act on the dying unit.
            StopAllCoroutines();

            if(DeadReplacement)
            {
                GameObject Corpse = Instantiate(DeadReplacement, Self.position, Self.rotation);

                if (MG.IsLastCharacter(Team))
                {
                    MG.ActivateActionCam(Corpse.transform);
                }

                Corpse.GetComponent<AIDeath>().Dead(DeathState[DeathStateIndex],BM.ChangeTeamColor(Team));

                Shadow.gameObject.SetActive(false);

                GetComponent<Collider>().enabled = false;

                SkinnedMeshRenderer [] Meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

                for(int i = 0; i < Meshes.Length; i++)
                {
                    this.Meshes[i].enabled = false;
                }
            }
            else
            {
                Debug.LogWarning("Dead replacement object not assigned in inspector for " + gameObject.name);
            }

            // The object lingers 3 seconds with its collider and renderers off while the corpse
            // stands in. After that, other units see it as null.
            Destroy(gameObject, 3);

        }
    }

    /// <summary>
    /// Calculate the distance between the Target and this instance
    /// of the AI
    /// </summary>
    private float CalculateDistance()
    {
        if (Target != null)
        {
            Vector3 Displacement = Target.position - Self.position;

            // sqrMagnitude skips the square root, so 3 units apart gives 9. AIWeapon.TargetOffset
            // reads this stored value.
            DistanceToTarget = Displacement.sqrMagnitude;

            return DistanceToTarget;
        }
        else
        {
            // No target returns 0, which would count as in range, so callers test Target first.
            return 0;
        }
    }

    /// <summary>
    /// LookAtTarget will basically rotate the AI towards its Target
    /// </summary>
    private float LookAtTarget()
    {
        if(Target != null)
        {
            Quaternion Rotation = Quaternion.LookRotation(Target.position - Self.position);

            // Turns part of the way each call; RotateSpeed 5 on a 0.02 s frame covers 10% of the
            // remaining angle.
            Self.rotation = Quaternion.Lerp(Self.rotation, Rotation, Time.deltaTime * RotateSpeed);

            Vector3 Direction = (Target.position - Self.position).normalized;

            FacingDot = Vector3.Dot(Direction, Self.forward);

            return FacingDot;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Change the current AI state to the one called
    /// </summary>
    private void ChangeAIState(States NewState)
    {
        AIState = NewState;
    }

    /// <summary>
    /// Tell the animator which state to play
    /// </summary>
    private void UpdateAnimator(string State)
    {
        // Empty state names are logged instead of played.
        if(State != string.Empty)
        {
            Anim.Play(State);
        }
        else
        {
            Debug.LogWarning("Specified state does not exist on " + gameObject.name);
        }
    }

    /// <summary>
    /// Toggle the agents status between moving or idling,
    /// stop them from moving.
    /// </summary>
    private void ToggleAgent(bool isMoving)
    {
        switch (isMoving)
        {
            case false: //Enable obstacle
                // The path is cleared while the agent is still enabled and on the mesh, before it
                // is switched off. A standing unit becomes an obstacle that others route around.
                if(Agent.isOnNavMesh)
                {
                    Character.Move(Vector3.zero, 0);
                    Agent.ResetPath();
                }

                Agent.enabled = false;
                Obstacle.enabled = true;
                break;

            case true: //Enable agent
                // The obstacle goes off before the agent comes on, since an agent and an obstacle
                // should not both be active on one object.
                Obstacle.enabled = false;
                Agent.enabled = true;

                if (Agent.isOnNavMesh)
                {
                    // Callers pass true only while Target is set.
                    Agent.SetDestination(Target.position);

                    Character.Move(Agent.desiredVelocity, MoveSpeed);
                }
                break;
        }
    }

    #endregion private methods
}
