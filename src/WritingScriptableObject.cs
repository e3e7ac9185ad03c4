using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class will be used for creating the maintained and equal to the List of Characters under the game
/// </summary>
[CreateAssetMenu(fileName = "MetaValues", menuName = "Meta/Create Meta", order = 1)]
public class WritingScriptableObject : ScriptableObject
{
    private static WritingScriptableObject instance;
    public List<GameMetaData> MetaData;

    private WritingScriptableObject()
    {
    }

    /// <summary>
    /// Loaded on first use from a Resources folder under DatabaseAssetName. The result stays null
    /// if no asset of this type has that name, and loading is then tried again on the next access.
    /// </summary>
    public static WritingScriptableObject Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(ReadDataFromJSON.Instance.DatabaseAssetName) as WritingScriptableObject;
            }

            return instance;
        }
    }

    /// <summary>
    /// This is for assigning the meta values to the Scriptable Object
    /// </summary>
    /// <param name="givenMeta"></param>
    public void SetMeta(List<GameMetaData> givenMeta)
    {
        this.MetaData = null;
        // Only the list is copied, so later adds or removes on givenMeta do not reach MetaData.
        this.MetaData = new List<GameMetaData>(givenMeta);
    }
}

public class CreateScriptableObject
{
    private static CreateScriptableObject instance;
    private WritingScriptableObject asset;

    private CreateScriptableObject()
    {
    }

    public static CreateScriptableObject Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CreateScriptableObject();
            }

            return instance;
        }
    }

    /// <summary>
    /// Makes the list the meta asset kept in Resources under the given name; an asset already there
    /// gets the new list, so WritingScriptableObject.Instance sees it.
    /// </summary>
    public void CreateAsset(List<GameMetaData> MetaValues, string AssetName)
    {
        asset = Resources.Load(AssetName) as WritingScriptableObject;
        if (asset == null)
        {
            asset = ScriptableObject.CreateInstance<WritingScriptableObject>();
            asset.name = AssetName;
            ReadDataFromJSON Reader = ReadDataFromJSON.Instance;
            UnityEditor.AssetDatabase.CreateAsset(asset, Reader.DatabaseAssetPath + "/" + AssetName + Reader.DatabaseAssetExtension);
        }
        asset.SetMeta(MetaValues);
    }
}
