// The grid placement scene: BattlePlacement with its two UI grids of UIGridCell, the roster of
// CharacterButton, and LevelCreator's levels. MetaData, the kept holder of the rank and unit tables,
// comes in with the main menu, so the tables are parsed before placement starts.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    public static void BuildMainMenu_MetaData()
    {
        GridUnits.Ensure();
        var meta = Make<MetaData>("MetaData");
        meta.RankData = Resources.Load<TextAsset>("RankData");
        meta.OrcsData = Resources.Load<TextAsset>("OrcsData");
        meta.KnightsData = Resources.Load<TextAsset>("KnightsData");
        meta.SkeletonsData = Resources.Load<TextAsset>("SkeletonsData");
    }

    public static void BuildPlacement()
    {
        GridUnits.Ensure();
        MakeCamera(new Vector3(0, 10, -10));
        Transform canvas = MakeCanvas();
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        GameObject cell = Make("UICell", prefabs, typeof(Image), typeof(Button));
        Image icon = Make<Image>("Icon", cell.transform);
        icon.enabled = false;
        cell.AddComponent<UIGridCell>().Icon = icon;
        cell.AddComponent<PrefabButton>().Method = "ToggleGridCell";

        GameObject unit = Make("CharacterButton", prefabs, typeof(Image), typeof(Button));
        var cb = unit.AddComponent<CharacterButton>();
        cb.Name = MakeText("Name", unit.transform);
        cb.Price = MakeText("Price", unit.transform);
        cb.HP = MakeText("HP", unit.transform);
        cb.Icon = Make<Image>("Icon", unit.transform);
        cb.LockedState = MakeText("Locked", unit.transform, "LOCKED").gameObject;
        cb.RankIcon = Make<Image>("RankIcon", cb.LockedState.transform);
        unit.AddComponent<PrefabButton>().Method = "SelectCharacter";

        var bp = Make<BattlePlacement>("BattlePlacement");
        bp.gameObject.AddComponent<AudioSource>();
        bp.AddtoTeam = new AudioClip { name = "Add" };
        bp.RemovefromTeam = new AudioClip { name = "Remove" };
        bp.Rows = 4;
        bp.Columns = 5;
        bp.UICell = cell;
        bp.CharacterButton = unit;
        bp.GridASprite = new Sprite { name = "GridA" };
        bp.GridBSprite = new Sprite { name = "GridB" };
        bp.GridA = Make("GridA", canvas, typeof(GridLayoutGroup)).transform;
        bp.GridB = Make("GridB", canvas, typeof(GridLayoutGroup)).transform;
        bp.OrcsPanel = Make("Roster", canvas).transform;
        bp.OutlineObject = new GameObject("Outline", typeof(RectTransform), typeof(Image));
        bp.OutlineObject.transform.SetParent(canvas, false);

        bp.TeamAButton = MakeButton("TeamAButton", canvas, () => bp.SwitchTeam("TeamA"));
        MakeText("Text", bp.TeamAButton.transform, "TEAM A");
        // only sandbox places team B
        bp.SandBoxMode = Make("SandBoxMode", canvas);
        MakeText("Mode", bp.SandBoxMode.transform, "SANDBOX");
        bp.TeamBButton = MakeButton("TeamBButton", bp.SandBoxMode.transform, () => bp.SwitchTeam("TeamB"));
        MakeText("Text", bp.TeamBButton.transform, "TEAM B");
        bp.LevelsMode = Make("LevelsMode", canvas);
        MakeText("Mode", bp.LevelsMode.transform, "LEVEL");

        bp.GridBlocksAmount = MakeText("Blocks", canvas);
        bp.CoinsAmount = MakeText("Coins", canvas);
        bp.CoinsAmountInfinite = MakeText("CoinsInfinite", canvas, "UNLIMITED");
        MakeText("Text", MakeButton("ClearButton", canvas, bp.ClearGrid).transform, "CLEAR");
        bp.PlayButton = MakeButton("PlayButton", canvas, bp.Play);
        MakeText("Text", bp.PlayButton.transform, "PLAY");

        // each level's enemies, on the 4 x 5 grid (HP comes from the unit tables in LevelCreator.Start)
        Make<LevelCreator>("LevelCreator").GameLevels = new[]
        {
            Level(4, Enemy(0, 1, 2), Enemy(0, 2, 2)),
            Level(6, Enemy(0, 0, 3), Enemy(0, 1, 3), Enemy(0, 2, 3), Enemy(1, 1, 0), Enemy(1, 2, 0)),
            Level(8, Enemy(2, 1, 4), Enemy(2, 2, 4), Enemy(0, 0, 3), Enemy(0, 3, 3), Enemy(0, 1, 3), Enemy(1, 1, 0), Enemy(1, 2, 0))
        };
    }

    static LevelCreator.Level Level(int maxUnits, params CellProperties[] enemies)
    {
        var level = new LevelCreator.Level { MaxAllowedUnits = maxUnits };
        level.TeamB.AddRange(enemies);
        return level;
    }

    // an orc of the given unit index at a cell of team B's grid
    static CellProperties Enemy(int index, int row, int column)
    {
        return new CellProperties
        {
            RowIndex = row,
            ColumnIndex = column,
            ObjPrefab = Resources.Load<GameObject>("Database/Orcs/" + index + "/Prefab/" + index)
        };
    }
}

// The On Click entry a designer sets on a prefab's Button (a method of the prefab's own script, which
// each clone calls on itself), and a name for the clone that the host's `press` can find: grid cells
// Cell<row>_<column>, roster buttons the unit's name.
public class PrefabButton : MonoBehaviour
{
    public string Method;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => SendMessage(Method));
    }

    void Start()
    {
        UIGridCell cell = GetComponent<UIGridCell>();
        CharacterButton unit = GetComponent<CharacterButton>();
        if (cell != null) name = "Cell" + cell.Cell_Grid.RowIndex + "_" + cell.Cell_Grid.ColumnIndex;
        if (unit != null) name = unit.CharacterProperties.Name;
    }
}
