/// <summary>
/// Picks the state machine NPCStateManager runs for a unit.
/// </summary>
public enum NPCTypes
{
    Melee,
    Ranged,
    Air,
    Cars,
    Ships,
    Cavalry,
    AirWithContinueFire,
    AirWithStaticFire
}
