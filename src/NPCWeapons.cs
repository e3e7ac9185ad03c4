/// <summary>
/// NPCWeapon kinds: a melee strike, a single projectile shot, or shots from each muzzle in turn.
/// </summary>
public enum NPCWeapons
{
    MELEE,
    PROJECTILE,
    SEQUENCIAL
}
