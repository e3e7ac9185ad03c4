/// <summary>
/// Upgrade level of an attribute entry; the table's Upgrades column 1 to 4 maps to these.
/// </summary>
public enum UpgradeLevels
{
    LevelOne,
    LevelTwo,
    LevelThree,
    LevelFour
}
