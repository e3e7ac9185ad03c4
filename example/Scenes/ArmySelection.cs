// The army selection scene: a row of six army buttons per team on ArmySelectHighlighter, and the
// ArmySelection class panels with their highlight. Watch is the host's readout.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static readonly string[] ArmyNames = { "Skeletons", "Goblins", "Knights", "Orcs", "Barbarian", "HighElves" };

    static void BuildArmySelection()
    {
        MakeCamera(new Vector3(0, 10, -10));
        Transform canvas = MakeCanvas();
        foreach (NPCTeams team in new[] { NPCTeams.TeamA, NPCTeams.TeamB })
        {
            string side = team == NPCTeams.TeamA ? "A" : "B";
            var highlighter = Make<ArmySelectHighlighter>("Armies" + side, canvas);
            highlighter.Team = team;
            highlighter.vec = new Vector3(0, -40, 0);
            var marker = new GameObject("Marker" + side, typeof(RectTransform));
            marker.transform.SetParent(highlighter.transform, false);
            marker.SetActive(false);
            highlighter.Army = marker.transform;
            for (int i = 1; i <= 6; i++)
            {
                int id = i;
                MakeText("Label", MakeButton("Army" + side + i, highlighter.transform, () => highlighter.OnClick(id)).transform, ArmyNames[i - 1]);
            }
        }

        // one panel per unit class, shown by its tab; the highlight moves onto the pressed tab
        var selection = Make<ArmySelection>("Classes", canvas);
        var highlight = new GameObject("Highlight", typeof(RectTransform));
        highlight.transform.SetParent(selection.transform, false);
        selection.HighlightedImage = highlight;
        string[] classes = { "Melee", "Ranged", "Cavalry" };
        selection.armyClass = new GameObject[classes.Length];
        for (int i = 0; i < classes.Length; i++)
        {
            GameObject panel = selection.armyClass[i] = Make(classes[i] + "Panel", selection.transform);
            MakeText("Label", panel.transform, classes[i] + " units");
            panel.SetActive(i == 0);
            MakeButton(classes[i] + "Tab", selection.transform, () => { selection.ShowClass(panel); selection.SwitchHighlighted(); });
        }
        // the host's readout: the chosen armies and where the markers are
        Transform watch = Make("Watch", canvas).transform;
        Readout("Armies", watch, () => "ArmyA " + GameManager.Instance.ArmyA + ", ArmyB " + GameManager.Instance.ArmyB);
        Readout("Markers", watch, () => "marker A on " + ParentName("MarkerA") + ", marker B on " + ParentName("MarkerB") + ", class highlight on " + ParentName("Highlight"));
    }

    static string ParentName(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? "-" : go.transform.parent.name;
    }
}

