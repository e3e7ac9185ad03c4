/// <summary>
/// Unit classes named by the Type column of the unit table.
/// </summary>
public enum CharacterTypes
{
    Melee,
    Ranged,
    Cavalry,
    Heavy,
    Special,
    Epic
}
