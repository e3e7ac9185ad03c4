// The placement-and-battle scene: NPCManager with NPCSpawner (per cell; the host-only scene
// BattlePlane places on the ground), the roster, the enemy force of level mode, the cameras, panels,
// pop-up and end panels, with their inspector values. BattleWatch is the host's readout.
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    // the NPC scripts' layer table: TeamA and TeamB on 10 and 11, grid cells and ground planes on 9, projectiles on 12
    static readonly string[] NpcLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "Grid", "TeamA", "TeamB", "Projectiles" };

    /// <summary>
    /// The per-cell variant: each team's ground is a grid of cell colliders that NPCManager builds,
    /// and only this variant adds the generated enemy force at the end of BuildNpcBattle.
    /// </summary>
    static void BuildBattle() { BuildNpcBattle(NPCSpawner.PlacingType.PerCell); }
    /// <summary>
    /// The one-plane variant: each grid object gets a single box collider on layer 9, and team A's
    /// plane also gets GridGeneration marks.
    /// </summary>
    static void BuildBattlePlane() { BuildNpcBattle(NPCSpawner.PlacingType.OnePlane); }

    /// <summary>
    /// Builds the scene in a fixed order: layers and the random seed first, then cameras, ground
    /// and grids, the UI, NPCManager with its spawner, the roster and, per cell only, the enemy
    /// force. Each object is made before any field is set to point at it.
    /// </summary>
    static void BuildNpcBattle(NPCSpawner.PlacingType placing)
    {
        // The layer table must be in place before any layer is assigned, so that index 9 reads as
        // Grid and 10 and 11 as the team layers in the spawner's mask below.
        LayerMask.Names = NpcLayers;
        List<GameMetaData> meta = GameMeta.GetMetaList();
        bool sandbox = GameManager.Instance.Sandbox;
        bool perCell = placing == NPCSpawner.PlacingType.PerCell;
        Random.InitState(GameManager.Instance.CurrentLevel);   // a level's enemy force is the same on every run
        // Holds templates that are cloned later: the grid cell, the deployment mark and the
        // roster's unit button. It is switched off so these templates never render or run by
        // themselves.
        Transform assets = Make("ScenePrefabs").transform;
        assets.gameObject.SetActive(false);

        // cameras: the placement glide and joystick, the battle camera, the action camera
        Camera cam = MakeCamera(new Vector3(0, 50, -50));
        // Both camera scripts share one camera object. The placement camera starts active and the
        // battle camera starts disabled until the panel switch hands control over.
        var placementCam = cam.gameObject.AddComponent<PlacementCamera>();
        placementCam.StartPos = Marker("PlacementView", new Vector3(0, 30, -30), 45);
        placementCam.Destination = Marker("SpecialSpot", new Vector3(0, 15, 20), 60);
        placementCam.TimeToReachStart = 3;
        placementCam.TimeToReachStartSpecial = 2;
        // One chained assignment sets both speedtime and speedtimeSpecial to 2.
        placementCam.speedtime = placementCam.speedtimeSpecial = 2;
        placementCam.MoveSpeed = 5;
        // The arguments are x min, x max, y min, y max, z min, z max, so the placement camera
        // stays within x -30..30, height 10..60 and z -60..30.
        SetLimits(placementCam, -30, 30, 10, 60, -60, 30);
        var battleCam = cam.gameObject.AddComponent<CameraMovement>();
        battleCam.enabled = false;
        battleCam.StartPos = Marker("BattleView", new Vector3(0, 20, -25), 35);
        battleCam.MoveSpeed = 10;
        battleCam.RotateSpeed = 30;
        // The battle camera's bounds are wider in x (-40..40) and lower in height (5..40) than the
        // placement camera's.
        battleCam.xMinLimit = -40; battleCam.xMaxLimit = 40; battleCam.yMinLimit = 5; battleCam.yMaxLimit = 40;
        battleCam.zMinLimit = -50; battleCam.zMaxLimit = 40;
        GameObject actionCam = Make("ActionCam");
        // Lens is a child camera that carries ActionCamera. Its links to the main camera, the
        // controls group and the action object are set near the end of this method.
        var lens = Make("Lens", actionCam.transform, typeof(Camera), typeof(ActionCamera)).GetComponent<ActionCamera>();
        // NPCManager holds the action camera as camm, and the camera starts inactive.
        actionCam.SetActive(false);

        // BattleWatch finds this pool with FindObjectOfType to report the shots fired.
        Make<SpawnPool>("Projectiles");
        // The collider is 200 by 200 and its top face lies at height 0. It starts disabled and
        // NPCManager receives it as Ground.
        var ground = Make<BoxCollider>("Ground");
        ground.size = new Vector3(200, 1, 200);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.enabled = false;

        // the two teams' grids (or plain ground planes) and where their units go
        GameObject gridA = Make("GridA"), gridB = Make("GridB");
        gridA.tag = "TeamA";
        gridB.tag = "TeamB";
        // The cell spacing is 2 in sandbox and 1.5 in level mode. It also sizes the cell collider
        // below: 1.5 × 0.9 = 1.35 wide, which leaves a 0.15 gap between neighbouring cells.
        float offset = sandbox ? 2 : 1.5f;
        // Sandbox puts the two grids closer together: A at z -14 and B at z 8, against -34 and 6
        // in level mode.
        gridA.transform.position = sandbox ? new Vector3(-5, 0, -14) : new Vector3(-18, 0, -34);
        gridB.transform.position = sandbox ? new Vector3(-5, 0, 8) : new Vector3(-18, 0, 6);
        // In one-plane mode the grid object itself is the placement surface. The 12 by 8 box is
        // offset by (5, 3), so it spreads out from the grid's origin instead of centring on it.
        if (!perCell)
            foreach (GameObject plane in new[] { gridA, gridB })
            {
                plane.layer = 9;
                var box = plane.AddComponent<BoxCollider>();
                box.size = new Vector3(12, 0.2f, 8);
                box.center = new Vector3(5, -0.1f, 3);
            }
        // The cell template is made in both modes, but it is configured only after the marks, and
        // only NPCManager receives it.
        GameObject cell = Make("Cell", assets, typeof(MeshRenderer), typeof(BoxCollider), typeof(CellInfo));
        if (!perCell)
        {
            // the designer's GridGeneration marks out team A's deployment area on its plane
            var marks = Make<GridGeneration>("Deployment", gridA.transform);
            marks.Parent = marks.transform;
            marks.Rows = 5;
            marks.Columns = 4;
            marks.CellOffset = 2;
            marks.Cell = Make("Mark", assets, typeof(MeshRenderer));
            marks.TeamAM1 = new Material("Mark Light");
            marks.TeamAM2 = new Material("Mark Dark");
            marks.GenerateGrid();
            // Index 19 is the twentieth mark, the last of 5 rows by 4 columns. The first two marks
            // are read to show which of the light and dark materials each one got.
            Debug.Log("GridGeneration: " + marks.transform.childCount + " marks, first " + marks.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.name
                + ", second " + marks.transform.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial.name + ", last at " + marks.transform.GetChild(19).localPosition);
        }
        // Cells sit on layer 9 so the spawner's mask hits them. The collider is a thin slab whose
        // top is flush with the cell's origin.
        cell.layer = 9;
        cell.GetComponent<BoxCollider>().size = new Vector3(offset * 0.9f, 0.1f, offset * 0.9f);
        cell.GetComponent<BoxCollider>().center = new Vector3(0, -0.05f, 0);
        Transform teamA = Make("TeamA Units").transform, teamB = Make("TeamB Units").transform;

        // UI: placement panel, battle HUD, joystick and controls groups, end panels, pop-up
        Transform canvas = MakeCanvas();
        var placementPanel = Make<CanvasGroup>("Placement", canvas);
        Transform p = placementPanel.transform;
        var hud = Make<CanvasGroup>("Hud", canvas);
        // The HUD starts invisible and ignores input. The panel switch made further down swaps it
        // with the placement panel.
        hud.alpha = 0; hud.interactable = hud.blocksRaycasts = false;
        var joystick = Make<CanvasGroup>("Joystick", canvas);
        // The joystick group starts in the same hidden state; the placement camera holds it as
        // Group.
        joystick.alpha = 0; joystick.interactable = joystick.blocksRaycasts = false;
        var controls = Make<CanvasGroup>("Controls", canvas);
        // The victory and defeat panels start inactive. NPCManager holds them as BattleCompleted
        // and BattleLoose.
        GameObject won = Make("BattleCompleted", canvas), lost = Make("BattleLoose", canvas);
        MakeText("Title", won.transform, "Victory");
        MakeText("Title", lost.transform, "Defeat");
        won.SetActive(false);
        lost.SetActive(false);
        // the pause button swaps itself for the pause menu and back
        GameObject pause = MakeButton("Pause", hud.transform).gameObject;
        var pauseSwitch = pause.AddComponent<ActiveDeactiveObjects>();
        GameObject pauseMenu = Make("PauseMenu", hud.transform);
        MakeText("Label", pauseMenu.transform, "Paused");
        // Both pause listeners go through the one ActiveDeactiveObjects on the pause button, which
        // shows and hides the same menu object.
        MakeButton("Resume", pauseMenu.transform, () => pauseSwitch.HidePanel(pauseMenu));
        pause.GetComponent<Button>().onClick.AddListener(() => pauseSwitch.ShowPanel(pauseMenu));
        pauseMenu.SetActive(false);
        // The pause button starts inactive, and NPCManager receives it as Pause.
        pause.SetActive(false);

        GameObject managerObj = Make("NPCManager");
        // The spawner and the manager share one object, so each can reach the other with
        // GetComponent.
        var spawner = managerObj.AddComponent<NPCSpawner>();
        var manager = managerObj.AddComponent<NPCManager>();
        spawner.Placing = placing;
        spawner.TeamAObjects = teamA;
        spawner.TeamBObjects = teamB;
        spawner.sandboxNumberTeamA = spawner.sandboxNumberTeamB = 10;
        spawner.TeamA_Price = MakeText("TeamA_Price", p, "0");
        spawner.TeamA_Members = MakeText("TeamA_Members", p, "0/0");
        spawner.TeamB_Price = MakeText("TeamB_Price", p, "0");
        spawner.TeamB_Members = MakeText("TeamB_Members", p, "0/0");
        spawner.FullPanel = Make("Full", p);
        spawner.FullPanel.SetActive(false);
        // Per-cell placement raycasts only layer 9 (512). One-plane placement also hits team
        // layers 10 and 11, which gives 512 + 1024 + 2048 = 3584.
        spawner.Mask = perCell ? 1 << 9 : (1 << 9) | (1 << 10) | (1 << 11);
        // Each array has six entries, one per level, like the six levels given to the enemy force
        // below.
        spawner.LevelSpawnNumber = new[] { 4, 6, 8, 10, 12, 14 };
        spawner.LevelCash = new[] { 400, 500, 600, 800, 1000, 1200 };
        spawner.Place = new Sprite { name = "Place" };
        spawner.Remove = new Sprite { name = "Remove" };
        spawner.AddRemoveButton = MakeButton("AddRemove", p, () => spawner.ToggleAdd()).GetComponent<Image>();
        // The add/remove button shows the Remove sprite first, and its listener calls ToggleAdd.
        spawner.AddRemoveButton.sprite = spawner.Remove;

        // Units sets OffsetPoint when it first builds its prefabs, and the field stays null until
        // Units.Prefab or Units.Assign has run.
        manager.offsetPoint = Units.OffsetPoint;
        manager.Manager = Make<bl_HudManager>("HudManager");
        manager.GridA = gridA;
        manager.GridB = gridB;
        manager.Ground = ground;
        manager.BattleCompleted = won;
        manager.BattleLoose = lost;
        manager.camm = actionCam;
        manager.Pause = pause;
        manager.Play = MakeButton("Play", p, () => manager.StartBattle());
        manager.TeamA = MakeText("TroopsA", hud.transform, "0/0");
        manager.TeamB = MakeText("TroopsB", hud.transform, "0/0");
        // The grid is 6 rows by 4 columns in sandbox and 24 by 18 in level mode.
        manager.Rows = sandbox ? 6 : 24;
        manager.Columns = sandbox ? 4 : 18;
        manager.CellOffset = offset;
        manager.Cell = cell;
        manager.TeamAM1 = new Material("Grid Light");
        manager.TeamAM2 = new Material("Grid Dark");
        // The pop-up is built directly with a RectTransform, and SetParent with false keeps its
        // local values under the canvas.
        var popUp = new GameObject("PopUp", typeof(RectTransform));
        popUp.transform.SetParent(canvas, false);
        MakeText("Text", popUp.transform);
        manager.info.PopUp = popUp;
        manager.info.Text = "Place your army";
        manager.info.MovingPanel = Make("MovingPanel", canvas);
        // The moving panel starts at -200, the height of the PanelIn marker. The MoveOut and
        // MoveIn buttons ask the manager to move it between the Out and In markers.
        manager.info.MovingPanel.transform.position = new Vector3(0, -200, 0);
        manager.info.Out = Marker("PanelOut", new Vector3(0, 0, 0), 0).gameObject;
        manager.info.In = Marker("PanelIn", new Vector3(0, -200, 0), 0).gameObject;
        MakeButton("MoveOut", p, () => manager.MoveOut());
        MakeButton("MoveIn", p, () => manager.MoveIn());
        MakeButton("SpecialView", p, () => placementCam.ChangeCameraToSpecial());
        // The switch links the placement panel and placement camera to the HUD and battle camera.
        // NPCManager triggers it through its Canvas field.
        var canvasSwitch = Make<ActiveDeactiveBattleStarted>("PanelSwitch", canvas);
        canvasSwitch.BattlePanel = placementPanel;
        canvasSwitch.OtherPanel = hud;
        canvasSwitch.cam = placementCam;
        canvasSwitch.control = battleCam;
        manager.Canvas = canvasSwitch;
        MakeButton("HideUI", hud.transform, () => canvasSwitch.ShowBattlePanel());
        placementCam.Group = joystick;
        lens.MainCameraObj = cam.gameObject;
        lens.PlayerControls = controls;
        lens.ActionObj = actionCam;

        // The roster is built after the manager and spawner, and its panels go under the placement
        // panel p.
        BuildRoster(p, assets, meta, sandbox);

        // level mode: the level's enemy force on team B's grid, after NPCManager has built it
        if (perCell)
        {
            var enemy = Make<AutoLevelGeneration>("EnemyForce");
            enemy.Grid = gridB;
            enemy.Team = NPCTeams.TeamB;
            enemy.OponentTeamNPCGameObject = teamB;
            enemy.MinX = new Vector2(0, 5);
            enemy.MinY = new Vector2(0, 8);
            // There are six levels. Level index l gives 2 + l units (2 to 7), a maximum upgrade of
            // 1 + l / 2 in integer division (1, 1, 2, 2, 3, 3), and a meta range of 5 + l (5 to
            // 10).
            for (int l = 0; l < 6; l++)
                enemy.Level.Add(new AutoLevelGeneration.Levels { numberOfNPC = 2 + l, minimumRangeOfUpgrade = 0,
                    maximumRangeOfUpgrade = 1 + l / 2, RangeOfNPCToSpawnInLevelFromMeta = 5 + l });   // level 1 draws characters 0 to 5
        }
        // The watch is made last, under the canvas, and its Awake adds its six text children
        // there.
        Make<BattleWatch>("Watch", canvas);
    }

    // the roster: one button per character of each team's army, and the class panel of every character
    static void BuildRoster(Transform p, Transform assets, List<GameMetaData> meta, bool sandbox)
    {
        // This is the roster's template button. It lives under the inactive assets holder, and
        // every InstantiateButtons panel receives it as Prefab.
        GameObject unitButton = MakeButton("Unit", assets).gameObject;
        var show = unitButton.AddComponent<ShowImageOnButtons>();
        show.img = Make<Image>("Icon", unitButton.transform);
        show.PriceTextBox = MakeText("Price", unitButton.transform);
        show.Health = MakeText("Health", unitButton.transform);
        show.Name = MakeText("Name", unitButton.transform);
        show.Highlighter = Make<Image>("Highlight", unitButton.transform).gameObject;
        // The highlight starts off.
        show.Highlighter.SetActive(false);

        GameObject roster = Make("Roster", p);
        var buttons = roster.AddComponent<ButtonsInstantiateManager>();
        var container = roster.AddComponent<ClassContainer>();
        var panels = new List<InstantiateButtons>();
        // Sandbox builds a roster panel for each team; level mode builds one for team A only.
        foreach (NPCTeams team in sandbox ? new[] { NPCTeams.TeamA, NPCTeams.TeamB } : new[] { NPCTeams.TeamA })
        {
            var panel = Make<InstantiateButtons>("Roster" + (team == NPCTeams.TeamA ? "A" : "B"), roster.transform);
            panel.Team = team;
            panel.Prefab = unitButton;
            panels.Add(panel);
        }
        buttons.AllPanels = panels.ToArray();

        // the class panel with a button per character in meta order
        GameObject classes = Make("ClassPanel", p);
        var spec = classes.AddComponent<ShowSpecificationOfArmyMan>();
        spec.damage = MakeText("Damage", classes.transform);
        spec.speed = MakeText("Speed", classes.transform);
        spec.health = MakeText("Health", classes.transform);
        spec.damageRate = MakeText("DamageRate", classes.transform);
        // The class container and the button manager share one specification panel.
        container.specification = buttons.specification = spec;
        // ClassButtons grows in meta order, so button i belongs to meta entry i.
        foreach (GameMetaData data in meta)
        {
            Button b = MakeButton(data.CharacterName, classes.transform);
            MakeText("Label", b.transform, data.CharacterName);
            container.ClassButtons.Add(b);
        }
    }

    /// <summary>
    /// Makes an empty transform at a position, pitched about x only, with no yaw or roll. The
    /// cameras and the moving panel use these as start points and destinations.
    /// </summary>
    static Transform Marker(string name, Vector3 position, float pitch)
    {
        Transform t = Make(name).transform;
        t.position = position;
        t.rotation = Quaternion.Euler(pitch, 0, 0);
        return t;
    }

    /// <summary>
    /// Sets the six camera bounds as min/max pairs for each axis, in x, y, z order.
    /// </summary>
    static void SetLimits(PlacementCamera c, float x0, float x1, float y0, float y1, float z0, float z1)
    {
        c.xMinLimit = x0; c.xMaxLimit = x1; c.yMinLimit = y0; c.yMaxLimit = y1; c.zMinLimit = z0; c.zMaxLimit = z1;
    }
}

// The host's readout, not part of the game: prints each unit's first entry into a state and its
// death, and keeps texts with the camera, time, panel and result values for `show`.
public class BattleWatch : MonoBehaviour
{
    /// <summary>
    /// Records, for each unit, the states it has already been logged in. HashSet.Add returns true
    /// only on a first entry, and that is what triggers a log line.
    /// </summary>
    Dictionary<NPCStateManager, HashSet<NPCStates>> seen = new Dictionary<NPCStateManager, HashSet<NPCStates>>();
    /// <summary>
    /// Holds one label per unit, built once: the name without "(Clone)", the team, the type and the
    /// era, which appears only for Giant or Kamikaze.
    /// </summary>
    Dictionary<NPCStateManager, string> kinds = new Dictionary<NPCStateManager, string>();
    /// <summary>
    /// Holds the units whose death has already been logged, so each death prints once.
    /// </summary>
    HashSet<NPCStateManager> dead = new HashSet<NPCStateManager>();
    /// <summary>
    /// Holds the shot kinds and beam keys already logged; both share this one set.
    /// </summary>
    HashSet<string> shots = new HashSet<string>();
    Text cameraText, timeText, panelText, popUpText, resultText, unitsText;
    /// <summary>
    /// Holds the last time scale seen. It starts at 1, so nothing is logged until the scale first
    /// differs from 1.
    /// </summary>
    float timeScale = 1;

    void Awake()
    {
        cameraText = SceneBuilder.MakeText("Camera", transform);
        timeText = SceneBuilder.MakeText("Time", transform);
        panelText = SceneBuilder.MakeText("Panels", transform);
        popUpText = SceneBuilder.MakeText("PopUp", transform);
        resultText = SceneBuilder.MakeText("Result", transform);
        unitsText = SceneBuilder.MakeText("Units", transform);
    }

    /// <summary>
    /// Runs after every Update, so it reads states and positions once the frame's game logic is
    /// done.
    /// </summary>
    void LateUpdate()
    {
        foreach (NPCStateManager s in FindObjectsOfType<NPCStateManager>())
        {
            NPCBehaviourType type = s.GetComponent<NPCBehaviourType>();
            // The label is made the first time a unit is seen, even before the battle, so it
            // exists when a later log needs it.
            if (!seen.ContainsKey(s))
            {
                seen[s] = new HashSet<NPCStates>();
                kinds[s] = s.name.Replace("(Clone)", "") + " [" + s.GetComponent<NPCBehaviour>().Team + " " + type.Type
                    + (type.Era == NPCEra.Giant || type.Era == NPCEra.Kamikaze ? " " + type.Era : "") + "]";
            }
            NPCBehaviour b = s.GetComponent<NPCBehaviour>();
            // Before the battle only units marked IsForMainMenu are followed, and a unit without
            // NPCBehaviour is skipped then.
            if (!GameManager.Instance.BattleStarted && (b == null || !b.IsForMainMenu)) continue;
            if (s.IsAlive && seen[s].Add(s.State))
            {
                Animator anim = s.GetComponent<Animator>();
                Debug.Log("  " + kinds[s] + " -> " + s.State + (anim != null && anim.speed != 1 ? " (animator speed " + anim.speed + ")" : ""));
            }
            if (!s.IsAlive && dead.Add(s))
            {
                // Air units report DeadAir and the others report their DeadEffect. A unit with no
                // NPCBehaviourType gets an empty cause.
                string how = type == null ? "" : type.Type == NPCTypes.AirWithContinueFire || type.Type == NPCTypes.AirWithStaticFire ? "DeadAir" : type.DeadEffect.ToString();
                Debug.Log("  t=" + Time.time.ToString("0.0") + " DIED " + kinds[s] + " (" + how + ")");
            }
        }
        // each kind of shot the first time it flies, and the beams drawn
        PathologicalGames.SpawnPool pool = FindObjectOfType<PathologicalGames.SpawnPool>();
        if (pool != null)
            foreach (NPCProjectileBullet shot in pool.GetComponentsInChildren<NPCProjectileBullet>())
            {
                // Trailing digits are dropped so numbered copies share one kind; for example,
                // Arrow12 becomes Arrow.
                string kind = shot.name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                rayshoot beam = shot.GetComponent<rayshoot>();
                if (shots.Add(kind)) Debug.Log("  shot " + kind + ": " + shot.missileType + (shot.isExplosive ? ", explosive" : "") + " at " + (shot.targetObject != null ? shot.targetObject.name : "-"));
                // The key pairs the beam's instance id with its aim point, so one beam is logged
                // again whenever it is drawn towards a new point.
                if (beam != null && shots.Add(beam.GetInstanceID() + " " + beam.AimPoint)) Debug.Log("  beam drawn " + Round(beam.Trail.positions[0]) + " -> " + Round(beam.Trail.positions[1]));
            }
        if (Time.timeScale != timeScale)
        {
            timeScale = Time.timeScale;
            ActionCamera a = FindObjectOfType<ActionCamera>();
            // The log records the action camera's position and target at the moment the scale
            // changes.
            Debug.Log("  t=" + Time.time.ToString("0.0") + " timeScale " + timeScale + (a != null ? ", action camera at " + Round(a.transform.position) + " on " + a.Target.name : ""));
        }
        // The null-conditional leaves the state blank for a unit that has no state machine.
        unitsText.text = string.Join("; ", FindObjectsOfType<NPCBehaviour>().Select(b => b.name + " " + b.Team + " " + b.GetStateMachine()?.State
            + " hp " + b.Health + (b.TargetAI_B != null ? " at " + b.TargetAI_B.name : "")));
        Camera main = Camera.main;
        Transform cam = main != null ? main.transform : null;
        if (cam != null) cameraText.text = "main camera " + Round(cam.position) + " pitch " + System.Math.Round(cam.eulerAngles.x) + " yaw " + System.Math.Round(cam.eulerAngles.y)
            + (CameraMovement.Instance != null && CameraMovement.Instance.shaketrue ? ", shaking" : "");
        else cameraText.text = "main camera off";
        ActionCamera action = FindObjectOfType<ActionCamera>();
        timeText.text = "timeScale " + Time.timeScale + (action != null && action.Target != null ? ", action camera on " + action.Target.name + " at " + Round(action.transform.position) : "");
        NPCManager m = NPCManager.Instance;
        // Without a manager or its canvas switch, the panel, pop-up and result texts keep their
        // last values.
        if (m == null || m.Canvas == null) return;
        ActiveDeactiveBattleStarted c = m.Canvas;
        panelText.text = "placement alpha " + c.BattlePanel.alpha + ", hud alpha " + c.OtherPanel.alpha + ", placement camera " + (c.cam.enabled ? "on" : "off")
            + ", battle camera " + (c.control.enabled ? "on" : "off") + ", joystick alpha " + c.cam.Group.alpha;
        popUpText.text = "moving panel at " + Round(m.info.MovingPanel.transform.position);
        resultText.text = "status '" + GameManager.Instance.GameStatus + "', gems " + SaveData.Instance.Gems + ", teams " + m.TeamACount + " v " + m.TeamBCount;
    }

    static string Round(Vector3 v) { return "(" + v.x.ToString("0.0") + ", " + v.y.ToString("0.0") + ", " + v.z.ToString("0.0") + ")"; }
}
