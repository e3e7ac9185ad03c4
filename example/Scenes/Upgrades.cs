// The upgrades scene: UpgradeCharacters builds a row per character from the row prefab, and
// UpgradeLogic spends gems. Watch/Rows is the host's readout of which character each row holds.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildUpgrades()
    {
        MakeCamera(new Vector3(0, 10, -10));
        Transform canvas = MakeCanvas();
        GameObject assets = Make("ScenePrefabs");
        assets.SetActive(false);
        GameObject row = Make("Row", assets.transform, typeof(UpgradeInfo));
        MakeText("Price", MakeButton("Upgrade", row.transform).transform);

        var upgrades = Make<UpgradeCharacters>("Upgrades", canvas);
        upgrades.Prefab = row;
        upgrades.parent = Make("Rows", canvas).transform;
        upgrades.offset = 60;
        upgrades.upgrade = upgrades.gameObject.AddComponent<UpgradeLogic>();
        upgrades.GemsText = MakeText("Gems", canvas);
        Readout("Rows", Make("Watch", canvas).transform, () => string.Join("; ", Object.FindObjectsOfType<UpgradeInfo>().Select((info, i) => "row " + (i + 1) + " "
            + GameMeta.GetMetaList()[info.characterId].CharacterName + " level " + (SaveData.Instance.CharacterIDs[info.characterId].UpgradeID + 1)
            + " of " + GameMeta.GetMetaList()[info.characterId].CharacterAttributes.Count)));
    }
}
