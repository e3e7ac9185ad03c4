/// <summary>
/// How a unit's death is shown.
/// </summary>
public enum DeadType
{
    ByAnimation,
    ByRagdoll,
    ByReplacingObject,
    ByThrowingChild
}
