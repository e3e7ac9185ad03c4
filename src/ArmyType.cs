/// <summary>
/// Armies a meta entry belongs to, in the order Meta and ReadDataFromJSON list them. Barbarian and
/// HighElves are the two that SaveData keeps locked until bought.
/// </summary>
public enum ArmyType
{
    Knights,
    Orcs,
    Skeletons,
    Goblins,
    Barbarian,
    HighElves
}
