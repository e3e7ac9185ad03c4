// The meta demo scene: GameMetaDemo writing the whole meta list to its LogText, its buttons asking
// GameMeta about character 0, and Meta splitting the list by army.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildGameMetaDemo()
    {
        MakeCamera(new Vector3(0, 10, -10));
        Transform canvas = MakeCanvas();
        var demo = Make<GameMetaDemo>("GameMetaDemo");
        demo.LogText = MakeText("LogText", canvas);
        MakeButton("UpgradeAvailableButton", canvas, () => demo.IsUpgradeAvailable(0));
        MakeButton("CharacterMetaButton", canvas, () => demo.GetSpecificCharacterMeta(0));
        var meta = Make<Meta>("Meta");
        // what the player sees of Meta's army lists (nothing is rendered): the names in each
        Readout("ArmyLists", canvas, () => "Knights: " + Names(meta.Knights) + "; Orcs: " + Names(meta.Orcs) + "; Skeletons: " + Names(meta.Skeletons)
            + "; Goblins: " + Names(meta.Goblins) + "; Barbarians: " + Names(meta.Barbarians) + "; Elves: " + Names(meta.Elves));
    }

    static string Names(List<GameMetaData> list) { return string.Join(", ", list.Select(m => m.CharacterName)); }
}
