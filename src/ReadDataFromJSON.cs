/*
 * Turns parsed MetaInfo rows into one GameMetaData per character id and saves the list to the meta
 * asset through CreateScriptableObject. Rows come either from the list CSVParsing already holds or
 * from CSVParsing reading a given path. Both GetData overloads find the highest CharacterID, then
 * group row indices for each id from 1 up to that maximum. Each row becomes one
 * CharacterAttribute, while name, type and army are set per character. MaxCharacterId is a field
 * shared across calls and is only ever raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ReadDataFromJSON : MonoBehaviour
{
    private static ReadDataFromJSON instance;

    public List<MetaInfo> Meta = new List<MetaInfo>();

    private List<GameMetaData> MetaValues;
    /// <summary>
    /// Highest CharacterID seen so far. Both GetData overloads only raise it and never reset it. A
    /// later call whose rows have lower ids still loops up to the earlier maximum, producing
    /// entries with empty attribute lists.
    /// </summary>
    private int MaxCharacterId;

    /// <summary>
    /// This is with Full path of the txt/csv file /// 
    /// </summary>
    public string JSONPath = string.Empty;
    public string DatabaseAssetName = "GameMeta";
    public string DatabaseAssetPath = "ExternalAssets/GameMetaSystem/Resources";
    public string DatabaseAssetBackupPath = "ExternalAssets/GameMetaSystem/Backup";
    public string DatabaseAssetExtension = ".asset";
    /// <summary>
    /// Row indices of the character currently being built; it is replaced for each id.
    /// </summary>
    private List<int> sameCharacterRows = new List<int>();

    private ReadDataFromJSON()
    {
    }

    public static ReadDataFromJSON Instance
    {
        get
        {
            // A MonoBehaviour made with new has no engine object and compares equal to null, so
            // only the reference itself is checked.
            if (ReferenceEquals(instance, null))
            {
                instance = new ReadDataFromJSON();
            }

            return instance;
        }
    }

    /// <summary>
    /// Builds from the rows CSVParsing.Instance already holds in listMeta instead of reading a
    /// file, then writes the asset.
    /// </summary>
    public void GetData()
    {
        MetaValues = null;
        this.Meta = CSVParsing.Instance.listMeta;

        for (int i = 0; i < Meta.Count; i++)
        {
            if (Meta[i].CharacterID > MaxCharacterId)
            {
                MaxCharacterId = Meta[i].CharacterID;
            }
        }

        MetaValues = new List<GameMetaData>();

        // Loop index i handles id i+1, so rows with id 0 or below are never grouped, and list
        // position equals id minus one. Example: ids 1, 1, 3 give MaxCharacterId 3 and three
        // entries: id 1 with two attributes, id 2 empty, and id 3 with one.
        for (int i = 0; i < MaxCharacterId; i++)
        {
            sameCharacterRows = RetrieveValueOfSameCharacter(Meta, i + 1);

            GameMetaData gameMetaData = new GameMetaData();
            gameMetaData.CharacterAttributes = new List<CharacterAttribute>();

            // Each row of the character becomes one attribute entry in row order. Name, type and
            // army are overwritten per row, so the last row's values remain.
            for (int j = 0; j < sameCharacterRows.Count; j++)
            {
                CharacterAttribute Attributes = new CharacterAttribute();
                MetaInfo TempMeta = Meta[sameCharacterRows[j]];

                Attributes.Health = TempMeta.Health;
                Attributes.AttackDelay = TempMeta.AttackDelay;
                Attributes.Damage = TempMeta.Damage;
                Attributes.GemsPrice = TempMeta.Gems;
                Attributes.CoinsPrice = TempMeta.Coins;
                Attributes.AttackRange = TempMeta.Range;
                Attributes.Speed = TempMeta.Speed;

                // An Upgrades value outside 1–4 leaves UpgradeLevel at its default.
                SetUpgradeValue(Attributes, TempMeta.Upgrades);
                SetCharacterType(gameMetaData, TempMeta.Type);
                SetArmyType(gameMetaData, TempMeta.Army);

                gameMetaData.CharacterName = TempMeta.Name;
                gameMetaData.CharacterAttributes.Add(Attributes);
            }

            MetaValues.Add(gameMetaData);
        }

        // The asset is looked up in Resources under DatabaseAssetName, the same name
        // WritingScriptableObject.Instance loads.
        CreateScriptableObject.Instance.CreateAsset(MetaValues, DatabaseAssetName);
    }

    /// <summary>
    /// Same build as GetData(), but the rows come from CSVParsing.Instance.readData on the given
    /// path; JSONPath is not consulted.
    /// </summary>
    public void GetData(string JSONPathFromHDD)
    {
        List<MetaInfo> TmpMeta = CSVParsing.Instance.readData(JSONPathFromHDD);

        MetaValues = null;
        this.Meta = TmpMeta;

        for (int i = 0; i < Meta.Count; i++)
        {
            if (Meta[i].CharacterID > MaxCharacterId)
            {
                MaxCharacterId = Meta[i].CharacterID;
            }
        }

        MetaValues = new List<GameMetaData>();

        for (int i = 0; i < MaxCharacterId; i++)
        {
            sameCharacterRows = RetrieveValueOfSameCharacter(Meta, i + 1);

            GameMetaData gameMetaData = new GameMetaData();
            gameMetaData.CharacterAttributes = new List<CharacterAttribute>();

            for (int j = 0; j < sameCharacterRows.Count; j++)
            {
                CharacterAttribute Attributes = new CharacterAttribute();
                MetaInfo TempMeta = Meta[sameCharacterRows[j]];

                Attributes.Health = TempMeta.Health;
                Attributes.AttackDelay = TempMeta.AttackDelay;
                Attributes.Damage = TempMeta.Damage;
                Attributes.GemsPrice = TempMeta.Gems;
                Attributes.CoinsPrice = TempMeta.Coins;
                Attributes.AttackRange = TempMeta.Range;
                Attributes.Speed = TempMeta.Speed;

                SetUpgradeValue(Attributes, TempMeta.Upgrades);
                SetCharacterType(gameMetaData, TempMeta.Type);
                SetArmyType(gameMetaData, TempMeta.Army);

                gameMetaData.CharacterName = TempMeta.Name;
                gameMetaData.CharacterAttributes.Add(Attributes);
            }

            MetaValues.Add(gameMetaData);
        }

        CreateScriptableObject.Instance.CreateAsset(MetaValues, DatabaseAssetName);
    }


    /// <summary>
    /// Maps Upgrades 1 to 4 onto the UpgradeLevels values. Any other number matches no case, so the
    /// attribute is left unchanged.
    /// </summary>
    private void SetUpgradeValue(CharacterAttribute Attributes, int value)
    {
        switch (value)
        {
            case 1:
                Attributes.UpgradeLevel = UpgradeLevels.LevelOne;

                break;

            case 2:
                Attributes.UpgradeLevel = UpgradeLevels.LevelTwo;

                break;

            case 3:
                Attributes.UpgradeLevel = UpgradeLevels.LevelThree;

                break;

            case 4:
                Attributes.UpgradeLevel = UpgradeLevels.LevelFour;

                break;
        }
    }

    /// <summary>
    /// Matches exact, case-sensitive strings. An unmatched or null Type leaves CharacterType as an
    /// earlier row of the same character or the initial value set it.
    /// </summary>
    private void SetCharacterType(GameMetaData metaData, string value)
    {
        switch (value)
        {
            case "Melee":
                metaData.CharacterType = CharacterTypes.Melee;

                break;

            case "Ranged":
                metaData.CharacterType = CharacterTypes.Ranged;

                break;

            case "Cavalry":
                metaData.CharacterType = CharacterTypes.Cavalry;

                break;

            case "Heavy":
                metaData.CharacterType = CharacterTypes.Heavy;

                break;

            case "Special":
                metaData.CharacterType = CharacterTypes.Special;

                break;

            case "Epic":
                metaData.CharacterType = CharacterTypes.Epic;

                break;
        }
    }

    /// <summary>
    /// As with character type, an unmatched Army string leaves the army set by an earlier row or at
    /// its initial value.
    /// </summary>
    private void SetArmyType(GameMetaData metaData, string value)
    {
        switch (value)
        {
            case "Knights":
                metaData.Army = ArmyType.Knights;

                break;

            case "Orcs":
                metaData.Army = ArmyType.Orcs;

                break;

            case "Skeletons":
                metaData.Army = ArmyType.Skeletons;

                break;

            case "Goblins":
                metaData.Army = ArmyType.Goblins;

                break;
        }
    }

    /// <summary>
    /// Returns the indices into Meta of every row with the given id, in ascending order; if no row
    /// matches, the list is empty.
    /// </summary>
    private List<int> RetrieveValueOfSameCharacter(List<MetaInfo> Meta, int characterId)
    {
        List<int> TempVal = new List<int>();

        for (int i = 0; i < Meta.Count; i++)
        {
            if (characterId == Meta[i].CharacterID)
            {
                TempVal.Add(i);
            }
        }

        return TempVal;
    }

    /// <summary>
    /// Only stores the path in JSONPath; neither GetData overload reads it.
    /// </summary>
    public void SetVariables(string JSONPathFromHDD)
    {
        this.JSONPath = JSONPathFromHDD;
    }
}
