/*
 * Holds one character type's stats, icons, prefab and required rank, all set once by the
 * constructor; MetaData fills lists of these from XML, and LevelCreator matches the prefab
 * reference to look up HP.
 */
using UnityEngine;

/// <summary>
/// Class containing the character properties.
/// </summary>
[System.Serializable]
public class CharactersMeta
{
    public string Name;
    public int Index;

    public int Price;
    public int HP;
    public int RewardXP;

    public Sprite IconA;
    public Sprite IconB;
    public GameObject Prefab;

    public Rank RequiredRank;

    public CharactersMeta(string name, int index, int price, int hp, int rewardxp, Sprite iconA, Sprite iconB, GameObject prefab, Rank requiredRank)
    {
        Index = index;
        Name = name;

        Price = price;
        HP = hp;
        RewardXP = rewardxp;

        IconA = iconA;
        IconB = iconB;
        Prefab = prefab;

        RequiredRank = requiredRank;
    }
}
