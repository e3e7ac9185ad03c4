// The grid battle scene: MatrixGrid and BattleManager with both 3D grids facing each other, the
// Projectiles pool, the ground, the counters, the status panel and the action camera. AIBehaviour and
// AIWeapon put the teams on layers 8 and 9, named in this scene's layer table.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    public static void BuildBattlefield()
    {
        LayerMask.Names = new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "TeamA", "TeamB" };
        GridUnits.Ensure();
        Camera main = MakeCamera(new Vector3(30, 40, -7.5f));
        Transform canvas = MakeCanvas();
        CanvasGroup controls = canvas.gameObject.AddComponent<CanvasGroup>();
        BoxCollider ground = Make<BoxCollider>("Ground");
        ground.center = new Vector3(30, -0.5f, -7.5f);
        ground.size = new Vector3(200, 1, 200);
        Make<PathologicalGames.SpawnPool>("Projectiles");
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        GameObject battle = Make("Battle");
        var mg = battle.AddComponent<MatrixGrid>();
        var bm = battle.AddComponent<BattleManager>();
        mg.Rows = 4;
        mg.Columns = 5;
        mg.Cell = Make("GridCell", prefabs, typeof(MeshRenderer), typeof(GridCell));
        // team A on x 0..20 facing +x, team B on x 40..60 facing -x; the parents' names set the teams
        mg.TeamA_T = Make("TeamA: Grid").transform;
        mg.TeamA_T.rotation = Quaternion.Euler(0, 90, 0);
        mg.TeamA_Parent = Make("TeamA: Objects").transform;
        mg.TeamB_T = Make("TeamB: Grid").transform;
        mg.TeamB_T.position = new Vector3(60, 0, -15);
        mg.TeamB_T.rotation = Quaternion.Euler(0, -90, 0);
        mg.TeamB_Parent = Make("TeamB: Objects").transform;
        bm.TeamAMataerials = new[] { new Material("Orcs Red"), new Material("Knights Red"), new Material("Skeletons Red") };
        bm.TeamBMataerials = new[] { new Material("Orcs Blue"), new Material("Knights Blue"), new Material("Skeletons Blue") };

        mg.PlayerName = MakeText("PlayerName", canvas);
        mg.TeamAQuantity = MakeText("TeamAQuantity", canvas);
        mg.TeamBQuantity = MakeText("TeamBQuantity", canvas);
        mg.StatusPanel = Make("StatusPanel", canvas);
        mg.StatusPanel.SetActive(false);
        mg.StatusMessage = MakeText("Status", mg.StatusPanel.transform);
        mg.BonusCoins = MakeText("BonusCoins", mg.StatusPanel.transform);
        mg.BonusXP = MakeText("BonusXP", mg.StatusPanel.transform);
        mg.StatusPanel.AddComponent<ResultsReadout>();

        mg.ActionCamera = Make("ActionCamera", null, typeof(Camera));
        mg.ActionCamera.SetActive(false);
        var action = mg.ActionCamera.AddComponent<ActionCamera>();
        action.MainCameraObj = main.gameObject;
        action.PlayerControls = controls;
        action.ActionObj = mg.ActionCamera;
    }
}

// The host's look at the results screen: it prints the status panel's message when the panel comes up
// and, after a level, once the reward is saved, the saved coins, XP toward the next rank and the rank as
// MetaData reports them.
public class ResultsReadout : MonoBehaviour
{
    IEnumerator Start()
    {
        Debug.Log("Status: " + GetComponentInChildren<Text>().text);
        yield return new WaitForSeconds(2);
        if (GameManager.Instance.Sandbox) yield break;
        MetaData meta = MetaData.Instance;
        Debug.Log("Saved progress: coins " + SaveData.Instance.Coins + ", XP " + SaveData.Instance.XP + " / " + meta.GetRequiredXP()
            + ", rank " + meta.GetCurrentRankName() + " (badge " + meta.GetRankBadge(meta.CurrentRank).name + ")");
    }
}
