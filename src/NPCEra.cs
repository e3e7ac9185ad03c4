/// <summary>
/// Era of a unit, plus the two special kinds the state manager and behaviour check for.
/// </summary>
public enum NPCEra
{
    Ancient,
    Medieval,
    Renaissance,
    PreModern,
    Modern,
    Giant,
    Kamikaze
}
