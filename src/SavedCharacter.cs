/// <summary>
/// A character's saved upgrade. CharacterID is the character's index in the meta list.
/// </summary>
[System.Serializable]
public class SavedCharacter
{
    public int CharacterID;
    public int UpgradeID;           //Index into the character's attribute list, 0 for the base level
}
