using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks live units of both teams and hands out targets. Each AI list is kept in step with its
/// Transform list by index.
/// </summary>
public class BattleManager : MonoBehaviour 
{
    public List<AIBehaviour> TeamA_AI;
    public List<Transform> TeamA_Transform;

    public List<AIBehaviour> TeamB_AI;
    public List<Transform> TeamB_Transform;

    public Material[] TeamAMataerials;
    public Material TeamAMaterial;
    public Material[] TeamBMataerials;
    public Material TeamBMaterial;

    /// <summary>
    /// The temporary material used to change team colors.
    /// </summary>
    private Material TempMaterial;

    /// <summary>
    /// Changes the team color.
    /// </summary>
    /// <returns>The team color.</returns>
    /// <param name="Team">Team.</param>
    public Material ChangeTeamColor(Teams Team)
    {
        switch (Team)
        {
            case Teams.TEAM_A:
                // SelectedArmy indexes both material arrays, so each array needs an entry for
                // every army.
                TempMaterial = TeamAMataerials[GameManager.Instance.SelectedArmy];
                break;
            case Teams.TEAM_B:
                TempMaterial = TeamBMataerials[GameManager.Instance.SelectedArmy];
                break;
        }
        // For a team other than A or B, the material from the previous call is returned.
        return TempMaterial;
    }

    /// <summary>
    /// Adds enemies or characters to their respective lists 
    /// to keep track of them during gameplay.
    /// </summary>
    /// <param name="Team">Team.</param>
    /// <param name="AI">AI.</param>
    public void AddToList(Teams Team, AIBehaviour AI)
    {
        switch (Team)
        {
            case Teams.TEAM_A:
                TeamA_AI.Add(AI);
                // Both lists are appended together so index i refers to the same unit in each.
                TeamA_Transform.Add(AI.transform);
                break;
            case Teams.TEAM_B:
                TeamB_AI.Add(AI);
                TeamB_Transform.Add(AI.transform);
                break;
        }
    }

    /// <summary>
    /// Removes dead character or enemy from the list.
    /// </summary>
    /// <param name="AI">AI.</param>
    public void RemoveFromList(Teams Team, AIBehaviour AI)
    {
        switch (Team)
        {
            case Teams.TEAM_A:
                for (int _inc = 0; _inc < TeamA_AI.Count; _inc++)
                {
                    // After a removal the next element shifts into _inc and is not checked, so
                    // only the first match of an ID is reliably removed.
                    if (TeamA_AI[_inc].ID == AI.ID)
                    {
                        TeamA_AI.Remove(TeamA_AI[_inc]);
                        // Removal is by value at the same index so the two lists stay aligned.
                        TeamA_Transform.Remove(TeamA_Transform[_inc]);
                    }
                }
                break;
            case Teams.TEAM_B:
                for (int _inc = 0; _inc < TeamB_AI.Count; _inc++)
                {
                    if (TeamB_AI[_inc].ID == AI.ID)
                    {
                        TeamB_AI.Remove(TeamB_AI[_inc]);
                        TeamB_Transform.Remove(TeamB_Transform[_inc]);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Decreases the attacker count of the Defender.
    /// </summary>
    /// <param name="Attacker">Attacker.</param>
    /// <param name="Defender">Defender.</param>
    public void DecreaseAttacker(AIBehaviour Attacker, AIBehaviour Defender)
    {
        for (int _inc = 0; _inc < Defender.AIAttackers.Count; _inc++)
        {
            if(Defender.AIAttackers[_inc].ID == Attacker.ID)
            {
                Defender.AIAttackers.Remove(Defender.AIAttackers[_inc]);
                // The count drops only when the attacker was actually listed, so it never goes
                // below the list size.
                Defender.CurrentAttackers -= 1;
                break;
            }
        }
    }

    /// <summary>
    /// Finds the nearest target considering the team of the AI requesting it.
    /// </summary>
    /// <returns>The nearest target.</returns>
    /// <param name="AIOrigin">AI origin.</param>
    /// <param name="Team">Team.</param>
    public Transform FindNearestTarget(Transform AIOrigin, Teams Team, AIBehaviour Attacker)
    {
        Transform NearestTarget       = null;
        Vector3   CurrentPosition     = AIOrigin.position;

        // Each team searches the opposing team's list.
        switch (Team)
        {
            case Teams.TEAM_A:
                NearestTarget = SearchForTarget(TeamB_Transform, CurrentPosition, Attacker);
                break;
            case Teams.TEAM_B:
                NearestTarget = SearchForTarget(TeamA_Transform, CurrentPosition, Attacker);
                break;
        }
        return NearestTarget;
    }

    /// <summary>
    /// Finds the object with minimal distance from current position.
    /// </summary>
    /// <returns>The nearest target.</returns>
    /// <param name="Targets">Targets.</param>
    /// <param name="CurrentPos">Current position.</param>
    private Transform SearchForTarget(List<Transform> Targets, Vector3 CurrentPos, AIBehaviour Attacker)
    {
        Transform bestTarget = null;
        float minDistanceSqr = Mathf.Infinity;

        for (int _inc = 0; _inc < Targets.Count; _inc++)
        {
            // Every target must carry an AIBehaviour or the attacker check throws.
            AIBehaviour Defender    = Targets[_inc].GetComponent<AIBehaviour>();
            Vector3  directionToTarget  = Targets[_inc].position - CurrentPos;
            float dSqrToTarget          = directionToTarget.sqrMagnitude;

            // Targets whose attacker count has reached MaxAttackers are skipped.
            if (dSqrToTarget < minDistanceSqr && Defender.CurrentAttackers != Defender.MaxAttackers)
            {
                minDistanceSqr = dSqrToTarget;
                bestTarget = Targets[_inc];

                // TargetAI ends as the last, nearest accepted defender, matching the returned
                // Transform. With no candidate it is left unchanged and null is returned.
                Attacker.TargetAI = Defender;
                Defender = null;
            }
        }

        // Only the defender finally returned gets this attacker registered.
        if (bestTarget != null && !Attacker.TargetAI.AIAttackers.Contains(Attacker))
        {
            Attacker.TargetAI.CurrentAttackers += 1;
            Attacker.TargetAI.AIAttackers.Add(Attacker);
        }
        return bestTarget;
    }
}
