/// <summary>
/// One upgrade level of a character: its stats and prices. GameMetaData holds one per level.
/// </summary>
[System.Serializable]
public class CharacterAttribute
{
    public UpgradeLevels UpgradeLevel;
    public int Health;
    public int Damage;
    public float Speed;
    public float AttackRange;
    public float AttackDelay;
    public int CoinsPrice;
    public int GemsPrice;
}
