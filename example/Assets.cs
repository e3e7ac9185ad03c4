// The project's assets as the editor holds them: the meta asset the game's own import
// (ReadDataFromJSON) makes from src/Resources/UnitTable.csv, with the art a designer assigns to each
// entry (placeholder prefabs, icons and materials, example/Units.cs).
using System.IO;
using UnityEngine;

public static partial class SceneBuilder
{
    // the editor's import of the unit table into the meta asset, then the entries' art
    public static void ImportMeta()
    {
        ReadDataFromJSON.Instance.GetData(Path.Combine(Resources.Root, "UnitTable.csv"));
        Units.Assign(GameMeta.GetMetaList());
    }
}
