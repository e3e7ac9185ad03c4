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
        var view = Make<MetaListsView>("ArmyLists", canvas);
        view.Meta = meta;
        view.Text = view.gameObject.AddComponent<Text>();
    }
}

// what the player sees of Meta's army lists (nothing is rendered): the names in each
class MetaListsView : MonoBehaviour
{
    public Meta Meta;
    public Text Text;

    void Update()
    {
        Text.text = "Knights: " + Names(Meta.Knights) + "; Orcs: " + Names(Meta.Orcs) + "; Skeletons: " + Names(Meta.Skeletons)
            + "; Goblins: " + Names(Meta.Goblins) + "; Barbarians: " + Names(Meta.Barbarians) + "; Elves: " + Names(Meta.Elves);
    }

    static string Names(List<GameMetaData> list) { return string.Join(", ", list.Select(m => m.CharacterName)); }
}
