/// <summary>
/// States of the NPC state machines. Idle is first, the state a unit starts in.
/// </summary>
public enum NPCStates
{
    Idle,
    Search,
    Chase,
    Attack,
    Strafe,
    Retreat,
    FlyUp,
    FlyDown,
    Dead
}
