/*
 * Tests drive whole battles by loading the Battle or MainMenu scene through TestWorld, placing
 * units with roster and class-panel presses plus a ground tap, and then stepping the engine. The
 * assertions check game status, gems, time scale, UI texts, camera position and unit health. Every
 * battle test places its units, runs 0.6 seconds and only then presses Play. Fight loops are
 * capped at a fixed number of steps, so a fight that never ends stops the loop and fails the
 * assertions that follow instead of hanging.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// The first number is a unit's health: DamageKillsAtZeroWithEachDeathKind takes 40 from the
    /// Footman's 100 and expects 60. The Archer's second number, 15, matches the 100 - 85 its shot
    /// leaves on the Footman in the shield test.
    /// </summary>
    static GameMetaData[] Kinds()
    {
        return new[] { TestWorld.Unit("Footman", ArmyType.Knights, CharacterTypes.Melee, 100, 25, 4, 50),
            TestWorld.Unit("Archer", ArmyType.Knights, CharacterTypes.Ranged, 60, 15, 100, 80),
            TestWorld.Unit("Rider", ArmyType.Knights, CharacterTypes.Cavalry, 150, 30, 4, 120),
            TestWorld.Unit("Gryphon", ArmyType.Knights, CharacterTypes.Epic, 120, 20, 36, 200),
            TestWorld.Unit("Bomber", ArmyType.Orcs, CharacterTypes.Melee, 50, 60, 9, 40),
            TestWorld.Unit("Catapult", ArmyType.Orcs, CharacterTypes.Special, 80, 30, 144, 150) };
    }

    /// <summary>
    /// The helper picks the unit from team A's or team B's roster, then chooses it on the class
    /// panel and taps the ground at (x, z). It returns the last NPCBehaviour under that team's
    /// units object. For a unit that brings another with it, such as the Warship, that last
    /// behaviour is the carried unit, not the placed one.
    /// </summary>
    static NPCBehaviour Place(string team, string name, float x, float z)
    {
        Program.Press("Roster" + team + "/" + name);
        Program.Press("ClassPanel/" + name);
        TestWorld.Tap(x, z);
        return GameObject.Find(team == "A" ? "TeamA Units" : "TeamB Units").GetComponentsInChildren<NPCBehaviour>().Last();
    }

    [Fact]
    public void SandboxBattleEndsWithTheVictoryPanelAndGems()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("Battle", true);
        Place("A", "Footman", -5, -14);
        Place("A", "Rider", -3, -14);
        Place("B", "Bomber", -5, 8);
        Place("B", "Catapult", -3, 8);
        Engine.Run(0.6f);
        Program.Press("Play");
        Assert.Equal("2/2", TestWorld.Text("TroopsA"));
        NPCManager m = NPCManager.Instance;
        // The loop steps until either team count reaches zero, giving up after 6000 steps.
        for (int i = 0; i < 6000 && m.TeamACount > 0 && m.TeamBCount > 0; i++) Engine.Step();
        Assert.Equal("Complete", GameManager.Instance.GameStatus);
        Assert.Equal(10, SaveData.Instance.Gems);
        // Right after the last unit falls, time runs at 0.2 and the victory panel is still hidden.
        // After five more seconds the panel is shown and time is back at 1. A sandbox win pays 10
        // gems.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(m.BattleCompleted.activeSelf);
        Engine.Run(5);
        Assert.True(m.BattleCompleted.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The troop text reads survivors over the two units placed.
        Assert.Equal(m.TeamACount + "/2", TestWorld.Text("TroopsA"));
    }

    // a sandbox battle of the imported table's units, one each side on the same line, played until a side is emptied
    static NPCManager Fight(string a, string b, float x)
    {
        TestWorld.Fresh();
        TestWorld.Load("Battle", true);
        Place("A", a, x, -14);
        Place("B", b, x, 14);
        Engine.Run(0.6f);
        Program.Press("Play");
        NPCManager m = NPCManager.Instance;
        for (int i = 0; i < 5000 && m.TeamACount > 0 && m.TeamBCount > 0; i++) Engine.Step();
        return m;
    }

    [Fact]
    public void UnitsThatMeetStandSideBySideAndTheBattleEnds()
    {
        // the Gryphon swoops onto the Goblin: they are pushed apart, not left on one spot where neither can strike
        NPCManager m = Fight("Gryphon", "Goblin", -3);
        Assert.True(m.TeamACount == 0 || m.TeamBCount == 0);
    }

    [Fact]
    public void ArchersFacingEachOtherShootPastEachOthersArrowsAndTheBattleEnds()
    {
        NPCManager m = Fight("Longbowman", "Skeleton Archer", -3);   // same line, same moment: arrows pass
        Assert.True(m.TeamACount == 0 || m.TeamBCount == 0);
    }

    [Fact]
    public void AWarshipsWyvernFightsForItsShipsSideAndOutlivesTheWreck()
    {
        TestWorld.Fresh();
        // The Warship placed below is taken from team B's roster, so team B's army is set to
        // Knights before the scene loads.
        GameManager.Instance.ArmyB = ArmyType.Knights;
        TestWorld.Load("Battle", true);
        NPCBehaviour wyvern = Place("B", "Warship", -1, 14);          // the last unit placed: the plane on the deck
        // The ship is two parents up from its Wyvern.
        NPCBehaviour ship = wyvern.transform.parent.parent.GetComponent<NPCBehaviour>();
        Assert.Equal(NPCTeams.TeamB, wyvern.Team);
        Place("A", "Longbowman", -1, -14);                           // its arrows never aim at a flyer
        Engine.Run(0.6f);
        Program.Press("Play");
        Engine.Run(1);
        ship.ReceiveDamage(100000);                                   // sinks; its Wyvern fights on alone
        NPCManager m = NPCManager.Instance;
        for (int i = 0; i < 5000 && m.TeamACount > 0 && m.TeamBCount > 0; i++) Engine.Step();
        // Team A must be wiped out while the Wyvern, now without its ship, is still alive.
        Assert.Equal(0, m.TeamACount);
        Assert.True(wyvern != null && wyvern.Health > 0);
    }

    [Fact]
    public void LevelBattleLostShowsTheLosePanel()
    {
        TestWorld.Fresh(Kinds());
        // This is a level battle, not a sandbox one, so the class panel is pressed with no roster
        // press first.
        TestWorld.Load("Battle", false, 1);
        Program.Press("ClassPanel/Archer");
        TestWorld.Tap(-18, -34);
        Engine.Run(0.6f);
        Program.Press("Play");
        // The loop runs until GameStatus is no longer empty, which is the end of the battle. The
        // status string is compared exactly as the game sets it.
        for (int i = 0; i < 6000 && GameManager.Instance.GameStatus == ""; i++) Engine.Step();
        Engine.Run(5);
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
        Assert.True(NPCManager.Instance.BattleLoose.activeSelf);
        Assert.Equal(0, SaveData.Instance.Gems);
    }

    [Fact]
    public void MainMenuUnitsFightTheirOwnTargetsWithoutEnding()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("MainMenu", false);
        Engine.Run(8);
        NPCBehaviour[] units = Object.FindObjectsOfType<NPCBehaviour>();
        Assert.Equal(4, units.Length);
        // Every main-menu unit has a target on the other team.
        Assert.All(units, u => Assert.True(u.IsForMainMenu && u.TargetAI_B != null && u.TargetAI_B.Team != u.Team));
        // Health below 100000 on some unit shows that blows landed, while BattleStarted and
        // GameStatus stay as they were.
        Assert.Contains(units, u => u.Health < 100000);
        Assert.False(GameManager.Instance.BattleStarted);
        Assert.Equal("", GameManager.Instance.GameStatus);
    }

    [Fact]
    public void CamerasAndPanelsFollowTheControls()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("Battle", true);
        Transform cam = Camera.main.transform;
        Engine.Run(4.5f);
        // After 4.5 seconds the camera has settled near (0, 30, -30).
        Assert.True(Vector3.Distance(new Vector3(0, 30, -30), cam.position) < 0.5f);
        CnControls.CnInputManager.SetAxis("Horizontal", 1);
        Engine.Run(1);
        CnControls.CnInputManager.SetAxis("Horizontal", 0);
        // A positive horizontal axis moves the camera toward negative x. The precision argument of
        // 1 compares to one decimal place.
        Assert.Equal(-30, cam.position.x, 1);                      // held at its limit
        float y = cam.position.y;
        // A pinch between the two given values lowers the camera.
        Program.Pinch(new float[] { 100, 140 });
        Assert.True(cam.position.y < y);
        Program.Press("SpecialView");
        Engine.Run(2.2f);
        Assert.True(cam.position.z > 0);
        Program.Press("MoveOut");
        Engine.Run(1.1f);
        Assert.Equal(Vector3.zero, NPCManager.Instance.info.MovingPanel.transform.position);

        Place("A", "Footman", -5, -14);
        Place("B", "Bomber", -5, 8);
        Engine.Run(0.6f);
        Program.Press("Play");
        // Pressing Play hides the battle panel, turns off placement camera control and turns on
        // battle camera movement.
        Assert.Equal(0, NPCManager.Instance.Canvas.BattlePanel.alpha);
        Assert.False(PlacementCamera.Instance.enabled);
        Assert.True(CameraMovement.Instance.enabled);
        Engine.Run(3);
        Assert.True(Vector3.Distance(new Vector3(0, 20, -25), cam.position) < 0.5f);
        Program.Press("Pause");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        // Pausing swaps the Pause button for the pause menu, and Resume brings the button back.
        Assert.Null(GameObject.Find("Pause"));
        Program.Press("Resume");
        Assert.NotNull(GameObject.Find("Pause"));
        Vector3 before = cam.position;
        CameraMovement.Instance.shakeDuration = 0.5f;
        CameraMovement.Instance.CameraShake();
        Engine.Step();
        Assert.True(Vector3.Distance(before, cam.position) > 0);
        Engine.Run(1);                                                 // back where it was
        // The shake moves the camera on its first step and returns it exactly to its earlier
        // position once the half-second shake is over.
        Assert.Equal(before, cam.position);
    }

    [Fact]
    public void UnitsTargetTheNearestEnemyButShotsSkipAirUnits()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("Battle", true);
        NPCBehaviour archer = Place("A", "Archer", -5, -14);
        NPCBehaviour gryphon = Place("A", "Gryphon", 5, -12);          // listed before the footman
        NPCBehaviour footman = Place("A", "Footman", 5, -14);
        NPCBehaviour near = Place("B", "Bomber", -5, 8);
        NPCBehaviour far = Place("B", "Catapult", 5, 14);
        Engine.Step();
        // Attacker lists are cleared so the lookups below start from distance alone and not from
        // the first step's targeting.
        foreach (NPCBehaviour u in Object.FindObjectsOfType<NPCBehaviour>()) u.ClearAttackerList();
        NPCManager m = NPCManager.Instance;
        // The first argument is the asking unit's own team, and the result comes from the other
        // team. From the Archer at (-5, -14), the Bomber at (-5, 8) is 22 away and the Catapult at
        // (5, 14) about 29.7 away.
        Assert.Same(near.transform, m.FindNearestNPC(NPCTeams.TeamA, archer.transform, archer, false));
        // From the Catapult at (5, 14), the Gryphon at (5, -12) is 26 away and the Footman at (5,
        // -14) is 28 away.
        Assert.Same(footman.transform, m.FindNearestNPC(NPCTeams.TeamB, far.transform, far, false));   // the gryphon is nearer but flies
        Assert.Same(footman, far.TargetAI_B);
    }

    [Fact]
    public void DamageKillsAtZeroWithEachDeathKind()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("Battle", true);
        NPCBehaviour footman = Place("A", "Footman", -5, -14);
        NPCBehaviour archer = Place("A", "Archer", -3, -14);
        NPCBehaviour rider = Place("A", "Rider", -1, -14);
        NPCBehaviour gryphon = Place("A", "Gryphon", 1, -14);
        NPCBehaviour catapult = Place("B", "Catapult", -5, 8);
        Engine.Run(0.6f);
        Program.Press("Play");
        // The thrown object is read while the Catapult is alive, so it can still be checked after
        // its death detaches it.
        GameObject thrown = catapult.GetComponent<NPCBehaviourType>().ChildThrowing;
        footman.ReceiveDamage(40);
        Assert.Equal(60, footman.Health);
        foreach (NPCBehaviour u in new[] { footman, archer, rider, gryphon, catapult }) u.ReceiveDamage(1000);
        Engine.Run(0.3f);
        Assert.NotNull(footman.gameObject.GetComponent<DeathMovement>());
        Assert.NotNull(GameObject.Find("Ragdoll(Clone)"));
        Assert.NotNull(GameObject.Find("Wreck(Clone)"));
        Assert.Null(thrown.transform.parent);
        Assert.NotNull(thrown.GetComponent<Rigidbody>());
        Assert.EndsWith("(DEAD)", gryphon.name);
        // Each kind dies its own way: the Footman gets DeathMovement, ragdoll and wreck clones
        // appear, the Catapult's thrown object is freed with its own Rigidbody, and the Gryphon is
        // renamed and loses its Rigidbody.
        Assert.Null(gryphon.GetComponent<Rigidbody>());              // DeadAir takes the body's physics
        Assert.Equal(0, NPCManager.Instance.TeamACount + NPCManager.Instance.TeamBCount);
    }

    [Fact]
    public void AShotHittingAPartOnItsTargetsLayerThatIsNoUnitEndsThere()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("Battle", true);
        Place("A", "Archer", -5, -14);
        NPCBehaviour footman = Place("B", "Footman", -5, 8);
        // The shield is a plain box collider on the Footman's layer, placed in front of it and
        // carrying no NPCBehaviour.
        GameObject shield = SceneBuilder.Make("Shield", footman.transform, typeof(BoxCollider));
        shield.layer = footman.gameObject.layer;
        shield.transform.localPosition = new Vector3(0, 1, 1);
        shield.transform.localScale = new Vector3(2, 2, 0.2f);
        Engine.Run(0.6f);
        Program.Press("Play");
        Transform pool = PathologicalGames.PoolManager.Pools["Projectiles"].transform;
        // The loop steps until the first bullet appears in the Projectiles pool, giving up after
        // 3000 steps.
        for (int i = 0; i < 3000 && pool.GetComponentsInChildren<NPCProjectileBullet>().Length == 0; i++) Engine.Step();
        Assert.DoesNotContain("Exception", TestWorld.Logged(() => Engine.Run(0.5f)));
        // The expected 85 is 100 less the Archer's 15, one hit's worth of damage.
        Assert.Equal(85, footman.Health);
    }

    [Fact]
    public void KamikazeDiesAfterItsShot()
    {
        TestWorld.Fresh(Kinds());
        TestWorld.Load("Battle", true);
        Place("A", "Rider", -5, -14);
        NPCBehaviour bomber = Place("B", "Bomber", -5, 8);
        Engine.Run(0.6f);
        Program.Press("Play");
        NPCStateManager state = bomber.GetComponent<NPCStateManager>();
        // The loop waits until the Bomber reaches its Attack state, then allows up to 500 more
        // steps for it to die.
        for (int i = 0; i < 3000 && state.State != NPCStates.Attack; i++) Engine.Step();
        for (int i = 0; i < 500 && state.IsAlive; i++) Engine.Step();
        Assert.False(state.IsAlive);
        Assert.True(bomber.Health > 0);                               // it was not shot down
    }
}
