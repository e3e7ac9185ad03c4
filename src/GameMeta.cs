using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character meta read from the WritingScriptableObject asset. A character id is the character's
/// index in the meta list, and an upgrade id is an index into its CharacterAttributes.
/// </summary>
public static class GameMeta
{
    /// <summary>
    /// Loads the meta asset and gives SaveData one CharacterIDs entry per character in list order,
    /// keeping the saved upgrade of characters already there.
    /// </summary>
    public static void InitializeMetaList()
    {
        List<GameMetaData> MetaList = GetMetaList();
        List<SavedCharacter> Ordered = new List<SavedCharacter>();

        for (int i = 0; i < MetaList.Count; i++)
        {
            SavedCharacter Entry = SaveData.Instance.CharacterIDs.Find(c => c.CharacterID == i);
            if (Entry == null)
            {
                Entry = new SavedCharacter();
                Entry.CharacterID = i;
            }
            Ordered.Add(Entry);
        }

        SaveData.Instance.CharacterIDs = Ordered;
        Debug.Log("Meta list initialized: " + MetaList.Count + " characters");
    }

    /// <summary>
    /// The asset's list itself, read on every call so a list set later by SetMeta is seen. Empty
    /// while no asset is found.
    /// </summary>
    public static List<GameMetaData> GetMetaList()
    {
        WritingScriptableObject Asset = WritingScriptableObject.Instance;

        if (Asset == null || Asset.MetaData == null)
        {
            Debug.LogWarning("No meta asset '" + ReadDataFromJSON.Instance.DatabaseAssetName + "' found in Resources");
            return new List<GameMetaData>();
        }

        return Asset.MetaData;
    }

    /// <summary>
    /// The character's entry with the attributes of one upgrade. An upgrade past the last one gets
    /// the last, as level ranges may ask more than a character has; an entry without rows gets
    /// empty attributes.
    /// </summary>
    public static CharacterMeta GetCharacterMeta(int CharacterID, int UpgradeID)
    {
        GameMetaData Data = GetMetaList()[CharacterID];
        CharacterMeta Meta = new CharacterMeta();

        Meta.CharacterName = Data.CharacterName;
        Meta.Prefab = Data.Prefab;
        Meta.TeamA = Data.TeamA;
        Meta.TeamB = Data.TeamB;

        if (Data.CharacterAttributes == null || Data.CharacterAttributes.Count == 0)
        {
            Meta.CharacterAttributes = new CharacterAttribute();
        }
        else
        {
            int Level = System.Math.Max(0, System.Math.Min(UpgradeID, Data.CharacterAttributes.Count - 1));
            Meta.CharacterAttributes = Data.CharacterAttributes[Level];
        }

        return Meta;
    }

    /// <summary>
    /// True when the character's saved upgrade has a next level.
    /// </summary>
    public static bool IsUpgradeAvailable(int CharacterID)
    {
        List<GameMetaData> MetaList = GetMetaList();

        if (CharacterID < 0 || CharacterID >= MetaList.Count || MetaList[CharacterID].CharacterAttributes == null)
        {
            return false;
        }

        SavedCharacter Saved = SaveData.Instance.CharacterIDs.Find(c => c.CharacterID == CharacterID);
        int Current = Saved != null ? Saved.UpgradeID : 0;

        return Current + 1 < MetaList[CharacterID].CharacterAttributes.Count;
    }
}
