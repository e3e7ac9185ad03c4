/// <summary>
/// Player ranks, lowest first: CharacterButton compares them by value, so a unit needing a rank is
/// usable at that rank and above. The id element of each rank table entry names one of these.
/// </summary>
public enum Rank
{
    Recruit,
    Private,
    Corporal,
    Sergeant,
    Lieutenant,
    Captain,
    Major,
    Colonel,
    General,
    Warlord
}
