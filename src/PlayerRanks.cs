using UnityEngine;

/// <summary>
/// One entry of the rank table: MetaData reads these from XML in promotion order.
/// </summary>
[System.Serializable]
public class PlayerRanks
{
    public int Index;
    public string RankName;
    public int RequiredXP;          //XP needed to reach this rank from the one before
    public Sprite RankIcon;
    public Rank GameRank;

    public PlayerRanks(int index, string rankName, int requiredXP, Sprite rankIcon, Rank gameRank)
    {
        Index = index;
        RankName = rankName;
        RequiredXP = requiredXP;
        RankIcon = rankIcon;
        GameRank = gameRank;
    }
}
