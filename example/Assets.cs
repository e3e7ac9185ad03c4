// The project's assets as the editor holds them: the meta asset the game's own import
// (ReadDataFromJSON) makes from src/Resources/UnitTable.csv, with the art a designer assigns to each
// entry (placeholders here), and prefabs kept out of every scene.
using System.IO;
using UnityEngine;

public static partial class SceneBuilder
{
    static Transform prefabs;

    // the editor's import of the unit table into the meta asset, then the entries' art
    public static void ImportMeta()
    {
        ReadDataFromJSON.Instance.GetData(Path.Combine(Resources.Root, "UnitTable.csv"));
        AssignMetaAssets();
    }

    // prefab, icons and team materials of each meta entry
    static void AssignMetaAssets()
    {
        var teamA = new Material("TeamA") { color = new Color(0, 0, 1) };
        var teamB = new Material("TeamB") { color = Color.red };
        foreach (GameMetaData meta in GameMeta.GetMetaList())
        {
            meta.Prefab = Prefab(meta.CharacterName);
            meta.IconA = new Sprite { name = meta.CharacterName + " A" };
            meta.IconB = new Sprite { name = meta.CharacterName + " B" };
            meta.TeamA = teamA;
            meta.TeamB = teamB;
        }
    }

    // a prefab: an object under an inactive root kept across scenes, so it never runs, and its
    // copies (Instantiate) are active
    public static GameObject Prefab(string name)
    {
        if (prefabs == null)
        {
            prefabs = Make("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            Object.DontDestroyOnLoad(prefabs.gameObject);
        }
        return Make(name, prefabs);
    }
}
