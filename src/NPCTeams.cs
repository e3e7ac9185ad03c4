/// <summary>
/// The two sides of the NPC battle. The names are also the layer and tag names the NPC scripts
/// look up, and NPCSpawner compares PlacingTeam.ToString() with them.
/// </summary>
public enum NPCTeams
{
    TeamA,
    TeamB
}
