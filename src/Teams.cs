/// <summary>
/// The two sides of the grid battle (BattlePlacement, MatrixGrid, AIBehaviour).
/// </summary>
public enum Teams
{
    TEAM_A,
    TEAM_B
}
