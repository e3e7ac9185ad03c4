using System;
using System.Collections.Generic;

/// <summary>
/// This class is to save all the fields of meta from .csv/.txt files /// 
/// </summary>
[Serializable]
public class SaveMeta
{
    /// <summary>
    /// A single shared holder for the parsed rows. The private constructor means it is only reached
    /// through Instance.
    /// </summary>
    private static SaveMeta instance;
    public List<MetaInfo> Meta = new List<MetaInfo>();

    private SaveMeta()
    {
    }

    public static SaveMeta Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveMeta();
            }

            return instance;
        }
    }
}

/// <summary>
/// One table row's fields. Several rows may carry the same CharacterID.
/// </summary>
[Serializable]
public class MetaInfo
{
    public int CharacterID;                 //Which character these meta fields belongs to/ Which is the id of this meta field belongs to
    public string Name;
    public string Type;
    public string Army;
    public int Upgrades;
    public int Health;
    public int Damage;
    public float Speed;
    public float Range;
    public float AttackDelay;
    public int Coins;
    public int Gems;
}
