/*
 * Exercises the grid battle from start to finish: placement spends coins and fills blocks, Play
 * hands both teams to the Battlefield, and the battle ends by paying a reward, saving, promoting
 * rank and scheduling a reminder. Fresh has to run before any scene is loaded, because Placement
 * and Battlefield read the tables that MetaData parses from the main menu. Battle skips placement:
 * it writes the teams to GameManager directly, sets SessionStatus as the Play button does and
 * loads the Battlefield. Engine.Run takes seconds of game time and Engine.Step advances one frame,
 * so the asserted results depend on how far the world has been stepped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class GridBattleTests
{
    // A fresh world with a new player's progress and the main menu's MetaData holding its parsed tables.
    static void Fresh(bool sandbox, int army, int level = 1, int coins = 1000, Rank rank = Rank.Recruit, int xp = 0)
    {
        TestWorld.NewRun();
        SaveData.Instance = new SaveData { Coins = coins, CurrentRank = rank, XP = xp };
        // A fixed seed makes everything drawn from UnityEngine.Random repeat from run to run,
        // including the level's enemy force and the battle's rolls, which is what lets the tests
        // assert exact results.
        UnityEngine.Random.InitState(7);
        GameManager.Instance.Sandbox = sandbox;
        GameManager.Instance.SelectedArmy = army;
        GameManager.Instance.CurrentLevel = level;
        Engine.Build(SceneBuilder.BuildMainMenu_MetaData);
        // One step lets MetaData's start-up run, so its tables are filled before the test reads
        // MetaData.Instance.
        Engine.Step();
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    static void Press(params string[] paths)
    {
        foreach (string p in paths) Program.Press(p);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    static CellProperties Unit(List<CharactersMeta> army, int index, int row, int column)
    {
        CharactersMeta m = army[index];
        // HP, price and XP reward come from the army's table row, so a unit built here fights and
        // pays out the same as one placed through the roster.
        return new CellProperties { RowIndex = row, ColumnIndex = column, ObjPrefab = m.Prefab, HP = m.HP, Price = m.Price, RewardXP = m.RewardXP };
    }

    // The grid battle with the given teams, as Play hands them on.
    static AIBehaviour[] Battle(params CellProperties[][] teams)
    {
        GameManager.Instance.TeamA = teams[0].ToList();
        GameManager.Instance.TeamB = teams[1].ToList();
        // The Play button leaves the value 1 here, as the first test asserts, and the Battlefield
        // reads it with the two team lists.
        GameManager.Instance.SessionStatus = 1;
        Load("Battlefield");
        // Every unit of both teams is returned, and callers pick units out by Team, Row and
        // Column.
        return UnityEngine.Object.FindObjectsOfType<AIBehaviour>();
    }

    [Fact]
    public void LevelPlacementHandsTheTeamsToTheGridBattle()
    {
        Fresh(false, 0, level: 2);
        Load("Placement");
        Assert.Equal("0 / 6", Text("Canvas/Blocks"));
        // A roster unit stays selected across several cell presses. Two Grunts at 100 and a
        // Thrower at 150 take 1000 coins down to 650.
        Press("Canvas/Roster/Grunt", "Canvas/GridA/Cell0_3", "Canvas/GridA/Cell1_3", "Canvas/Roster/Thrower", "Canvas/GridA/Cell2_0");
        Assert.Equal("3 / 6", Text("Canvas/Blocks"));
        Assert.Equal("650", Text("Canvas/Coins"));

        Press("Canvas/PlayButton");
        Assert.Equal("Battlefield", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager.Instance.SessionStatus);
        // TeamA keeps the order the cells were pressed in, with HP from the orc table: 100 for a
        // Grunt and 70 for the Thrower.
        Assert.Equal(new[] { "0 3 100", "1 3 100", "2 0 70" }, GameManager.Instance.TeamA.Select(c => c.RowIndex + " " + c.ColumnIndex + " " + c.HP));
        // team B is level 2's force, its HP from the orc table
        Assert.Equal(new[] { 100, 100, 100, 70, 70 }, GameManager.Instance.TeamB.Select(c => c.HP));
        // One more frame lets BattleManager take in the spawned units before its counts and the
        // quantity labels are read.
        Engine.Step();
        var bm = UnityEngine.Object.FindObjectOfType<BattleManager>();
        Assert.Equal(3, bm.TeamA_AI.Count);
        Assert.Equal(5, bm.TeamB_AI.Count);
        Assert.Equal("3", Text("Canvas/TeamAQuantity"));
        Assert.Equal("5", Text("Canvas/TeamBQuantity"));
    }

    [Fact]
    public void LevelBattleWinPaysTheSurvivorsAndSaves()
    {
        Fresh(false, 1);
        Load("Placement");
        Press("Canvas/Roster/Squire", "Canvas/GridA/Cell1_4", "Canvas/GridA/Cell2_4", "Canvas/GridA/Cell3_4",
            "Canvas/Roster/Archer", "Canvas/GridA/Cell0_0", "Canvas/PlayButton");
        Engine.Run(60);
        Assert.Equal("VICTORY", Text("Canvas/StatusPanel/Status"));
        Assert.Equal("Complete", GameManager.Instance.GameStatus);
        int bonusCoins = int.Parse(Text("Canvas/StatusPanel/BonusCoins")), bonusXP = int.Parse(Text("Canvas/StatusPanel/BonusXP"));
        // The bonus coins come from the survivors, so the bonus is above zero exactly when team A
        // still has units on the field.
        Assert.Equal(int.Parse(Text("Canvas/TeamAQuantity")) > 0, bonusCoins > 0);
        Assert.Equal(1000 + bonusCoins, SaveData.Instance.Coins);
        // past Private's 100 XP the excess carries over
        Assert.Equal(bonusXP > 100 ? Rank.Private : Rank.Recruit, SaveData.Instance.CurrentRank);
        Assert.Equal(bonusXP > 100 ? bonusXP - 100 : bonusXP, SaveData.Instance.XP);
        // Swapping in a blank SaveData and loading from storage shows that the coins were written
        // out, not only held in memory.
        SaveData.Instance = new SaveData();
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(1000 + bonusCoins, SaveData.Instance.Coins);
    }

    [Fact]
    public void PauseAndQuitScheduleTheSixHourReminder()
    {
        Fresh(false, 0);
        List<CrossPlatformNotification> scheduled = NPBinding.NotificationService.Scheduled;
        int before = scheduled.Count;
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(before + 1, scheduled.Count);
        // each pause or quit replaces the reminder before it
        Engine.Pause(true);
        Engine.Quit();
        Assert.Equal(before + 1, scheduled.Count);
        CrossPlatformNotification last = scheduled.Last();
        // Six hours is 360 minutes. The lower bound of 359 leaves room for the time that passes
        // between scheduling and this check.
        Assert.InRange((last.FireDate - DateTime.Now).TotalMinutes, 359, 360);
        Assert.Equal("Hey Warlord ! Your army needs you !", last.AlertBody);
        Assert.Equal(eNotificationRepeatInterval.NONE, last.RepeatInterval);
    }

    [Fact]
    public void PlacementKeepsToCoinsAndBlocks()
    {
        Fresh(false, 0, coins: 350);
        Load("Placement");
        // Two Grunts at 100 and a Thrower at 150 spend all 350 coins, so the next Grunt is
        // refused.
        Press("Canvas/Roster/Grunt", "Canvas/GridA/Cell0_0", "Canvas/GridA/Cell0_1", "Canvas/Roster/Thrower", "Canvas/GridA/Cell0_2");
        Assert.Equal("0", Text("Canvas/Coins"));
        // no coins left: refused
        Press("Canvas/Roster/Grunt", "Canvas/GridA/Cell0_3");
        Assert.Equal("3 / 4", Text("Canvas/Blocks"));
        Assert.False(GameObject.Find("Canvas/GridA/Cell0_3").GetComponent<UIGridCell>().Occupied);
        // another unit's cell stays; the same unit's cell is emptied and refunded
        Press("Canvas/GridA/Cell0_2");
        Assert.Equal("3 / 4", Text("Canvas/Blocks"));
        // With the Thrower selected, the same press empties the cell and refunds its 150 coins: 0
        // becomes 150.
        Press("Canvas/Roster/Thrower", "Canvas/GridA/Cell0_2");
        Assert.Equal("2 / 4", Text("Canvas/Blocks"));
        Assert.Equal("150", Text("Canvas/Coins"));
        // Play can be pressed only while at least one unit is on the grid, as the Clear step below
        // shows.
        Assert.True(GameObject.Find("Canvas/PlayButton").GetComponent<Button>().interactable);
        Press("Canvas/ClearButton");
        Assert.Equal("0 / 4", Text("Canvas/Blocks"));
        Assert.Equal("350", Text("Canvas/Coins"));
        Assert.False(GameObject.Find("Canvas/PlayButton").GetComponent<Button>().interactable);

        // the level's MaxAllowedUnits caps the grid whatever the coins
        SaveData.Instance.Coins = 10000;
        Load("Placement");
        Press("Canvas/Roster/Grunt");
        // Five presses meet the cap at four, so 10000 − 4 × 100 = 9600.
        for (int i = 0; i < 5; i++) Press("Canvas/GridA/Cell1_" + i);
        Assert.Equal("4 / 4", Text("Canvas/Blocks"));
        Assert.Equal("9600", Text("Canvas/Coins"));
    }

    [Fact]
    public void RankLocksFollowTheSavedRankOutsideSandbox()
    {
        // Rank Private unlocks the Bowman, but the Catapult needs Corporal, whose badge its lock
        // shows.
        Fresh(false, 2, rank: Rank.Private);
        Load("Placement");
        CharacterButton bowman = GameObject.Find("Canvas/Roster/Bowman").GetComponent<CharacterButton>();
        CharacterButton catapult = GameObject.Find("Canvas/Roster/Catapult").GetComponent<CharacterButton>();
        Assert.False(bowman.LockedState.activeSelf);
        Assert.True(catapult.LockedState.activeSelf);
        Assert.False(catapult.GetComponent<Button>().interactable);
        Assert.Same(MetaData.Instance.GetRankBadge(Rank.Corporal), catapult.RankIcon.sprite);
        Press("Canvas/Roster/Catapult");
        // A press on a locked unit selects nothing, so no prefab is left to place.
        Assert.Null(MetaData.Instance.TempCharacter.ObjPrefab);

        GameManager.Instance.Sandbox = true;
        Load("Placement");
        catapult = GameObject.Find("Canvas/Roster/Catapult").GetComponent<CharacterButton>();
        Assert.False(catapult.LockedState.activeSelf);
        // In sandbox the block limit is 20 whatever the rank, and the lock is lifted.
        Assert.Equal("20", Text("Canvas/Blocks").Split('/')[1].Trim());
    }

    [Fact]
    public void XpPromotesFromTheSavedRankByTheTable()
    {
        Fresh(false, 0, rank: Rank.Private, xp: 200);
        MetaData meta = MetaData.Instance;
        Assert.Equal("Private", meta.GetCurrentRankName());
        Assert.Equal(250, meta.GetRequiredXP());
        // Worked example: 200 + 60 = 260, and Private's 250 leaves 10 XP as Corporal.
        meta.AddXp(60);
        Assert.Equal(Rank.Corporal, SaveData.Instance.CurrentRank);
        Assert.Equal(10, SaveData.Instance.XP);
        Assert.Equal(450, meta.GetRequiredXP());
        // an exact match resets to 0; a large gain carries on through each rank it covers
        meta.AddXp(440);
        Assert.Equal(Rank.Sergeant, SaveData.Instance.CurrentRank);
        Assert.Equal(0, SaveData.Instance.XP);
        // From 0 at Sergeant, the requirements of the ranks up to Captain take 1700 of the 2000,
        // which leaves 300.
        meta.AddXp(2000);
        Assert.Equal(Rank.Captain, SaveData.Instance.CurrentRank);
        Assert.Equal(300, SaveData.Instance.XP);
        Assert.Equal("Captain", meta.GetCurrentRankName());
        SaveData.Instance = new SaveData();
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(Rank.Captain, SaveData.Instance.CurrentRank);
        // no rank above the last
        SaveData.Instance.CurrentRank = Rank.Warlord;
        // After CurrentRank is set directly, CachePlayerRank has to run so that MetaData goes by
        // Warlord and not the rank it held before.
        meta.CachePlayerRank();
        meta.AddXp(5000);
        Assert.Equal(Rank.Warlord, SaveData.Instance.CurrentRank);
        // Nothing is spent at the last rank, so 300 + 5000 = 5300 stays as XP.
        Assert.Equal(5300, SaveData.Instance.XP);
    }

    [Fact]
    public void UnitsTargetTheNearestEnemyWithRoomForAttackers()
    {
        Fresh(true, 0);
        List<CharactersMeta> orcs = MetaData.Instance.Orcs;
        AIBehaviour[] units = Battle(new[] { Unit(orcs, 0, 0, 0) }, new[] { Unit(orcs, 0, 3, 3), Unit(orcs, 0, 3, 4), Unit(orcs, 0, 0, 4) });
        var bm = UnityEngine.Object.FindObjectOfType<BattleManager>();
        AIBehaviour a = units.Single(u => u.Team == Teams.TEAM_A);
        AIBehaviour nearest = units.Single(u => u.Team == Teams.TEAM_B && u.Row == 3 && u.Column == 4);
        AIBehaviour next = units.Single(u => u.Team == Teams.TEAM_B && u.Row == 0 && u.Column == 4);
        // FindNearestTarget returns the target's transform and also sets the caller's TargetAI and
        // registers it as an attacker, which the next asserts check.
        Assert.Same(nearest.transform, bm.FindNearestTarget(a.transform, Teams.TEAM_A, a));
        Assert.Same(nearest, a.TargetAI);
        Assert.Equal(1, nearest.CurrentAttackers);
        // the farther ones passed on the way keep no registration
        Assert.All(units.Where(u => u.Team == Teams.TEAM_B && u != nearest), u => Assert.Equal(0, u.CurrentAttackers));
        // a target at MaxAttackers is passed over
        nearest.CurrentAttackers = nearest.MaxAttackers;
        Assert.Same(next.transform, bm.FindNearestTarget(a.transform, Teams.TEAM_A, a));
        Assert.Same(next, a.TargetAI);
    }

    [Fact]
    public void ShotsDamageOnlyTheUnitsOnTheirTargetsLayer()
    {
        Fresh(true, 2);
        List<CharactersMeta> skeletons = MetaData.Instance.Skeletons;
        AIBehaviour[] units = Battle(new[] { Unit(skeletons, 2, 0, 0) }, new[] { Unit(skeletons, 0, 0, 4), Unit(skeletons, 0, 1, 4) });
        AIBehaviour[] enemies = units.Where(u => u.Team == Teams.TEAM_B).ToArray();
        GameObject stone = units.Single(u => u.Team == Teams.TEAM_A).GetComponent<AIWeapon>().BulletPrefab;
        // The shot starts midway between the two skeletons and three units above them, on TeamB's
        // layer, with 30 damage.
        Vector3 between = (enemies[0].transform.position + enemies[1].transform.position) / 2;
        Transform shot = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(stone, between + Vector3.up * 3, Quaternion.identity);
        shot.GetComponent<ProjectileBullet>().LayerIndex = LayerMask.NameToLayer("TeamB");
        shot.GetComponent<ProjectileBullet>().BulletDamage = 30;
        Engine.Run(1);
        // Both lose exactly 30 HP, so one shot damages every unit it reaches on that layer.
        Assert.All(enemies, e => Assert.Equal(skeletons[0].HP - 30, e.HP));

        // an arrow meeting a part on that layer that is no unit passes it by
        GameObject crate = SceneBuilder.Make("Crate", null, typeof(BoxCollider));
        crate.layer = LayerMask.NameToLayer("TeamB");
        GameObject arrow = MetaData.Instance.Skeletons[1].Prefab.GetComponent<AIWeapon>().BulletPrefab;
        shot = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(arrow, crate.transform.position, Quaternion.identity);
        shot.GetComponent<ProjectileBullet>().LayerIndex = crate.layer;
        // TestWorld.Logged records what is logged during the step, and no exception may show up in
        // it.
        Assert.DoesNotContain("Exception", TestWorld.Logged(Engine.Step));
    }

    // the unit's running attack loops
    static List<object> AttackLoops(AIBehaviour unit)
    {
        // Reads MonoBehaviour's private coroutine list by reflection and keeps the entries that
        // are not done and whose root enumerator's type name contains StartAttack.
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        var list = (System.Collections.IEnumerable)typeof(MonoBehaviour).GetField("coroutines", flags).GetValue(unit);
        return list.Cast<object>().Where(c => !(bool)c.GetType().GetField("done", flags).GetValue(c)
            && c.GetType().GetField("root", flags).GetValue(c).GetType().Name.Contains("StartAttack")).ToList();
    }

    [Fact]
    public void AnAttackLoopEndsWithItsTargetsDeath()
    {
        Fresh(true, 1);
        List<CharactersMeta> knights = MetaData.Instance.Knights;
        AIBehaviour[] units = Battle(new[] { Unit(knights, 0, 0, 0) }, new[] { Unit(knights, 0, 0, 4) });
        AIBehaviour a = units.Single(u => u.Team == Teams.TEAM_A);
        Engine.Run(3);
        // Steps until the unit has started its attack loop. The cap of 3000 frames stops a unit
        // that never attacks from hanging the test.
        for (int i = 0; i < 3000 && AttackLoops(a).Count == 0; i++) Engine.Step();
        object loop = AttackLoops(a).Single();
        // 1000 damage kills the target while the loop is waiting.
        a.TargetAI.ReceiveDamage(1000);
        // past the loop's next wake, in game time (the last death slows it)
        for (float end = Time.time + a.MaxAttackDelay + 0.1f; Time.time < end;) Engine.Step();
        Assert.DoesNotContain(loop, AttackLoops(a));
    }

    [Fact]
    public void TheBattleEndsOnceWhenASideIsEmptied()
    {
        // the last two enemies die in one frame: the end (and the reward) comes once
        Fresh(false, 1);
        List<CharactersMeta> knights = MetaData.Instance.Knights;
        AIBehaviour[] units = Battle(new[] { Unit(knights, 0, 0, 0) }, new[] { Unit(knights, 0, 0, 4), Unit(knights, 0, 1, 4) });
        Engine.Run(3);
        // Both enemies die in the same frame, so both deaths reach the battle's end check
        // together.
        foreach (AIBehaviour b in units.Where(u => u.Team == Teams.TEAM_B)) b.ReceiveDamage(1000);
        Engine.Run(6);
        Assert.Equal("VICTORY", Text("Canvas/StatusPanel/Status"));
        // The reward is paid once: 1000 + 100 = 1100 and not 1200. The 30 XP stays below Recruit's
        // 100, so the rank is unchanged.
        Assert.Equal("100", Text("Canvas/StatusPanel/BonusCoins"));
        Assert.Equal(1100, SaveData.Instance.Coins);
        Assert.Equal(30, SaveData.Instance.XP);

        // a level defeat, by a unit killed before it had a target
        Fresh(false, 1);
        knights = MetaData.Instance.Knights;
        units = Battle(new[] { Unit(knights, 0, 0, 0) }, new[] { Unit(knights, 0, 0, 4) });
        // The unit dies before any frame runs, so it never chose a target.
        units.Single(u => u.Team == Teams.TEAM_A).ReceiveDamage(1000);
        Engine.Run(10);
        Assert.Equal("DEFEAT", Text("Canvas/StatusPanel/Status"));
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
        // A defeat pays no coins.
        Assert.Equal(1000, SaveData.Instance.Coins);

        // both sides emptied within the end screen's second: the side emptied first has lost
        Fresh(false, 1);
        knights = MetaData.Instance.Knights;
        units = Battle(new[] { Unit(knights, 0, 0, 0) }, new[] { Unit(knights, 0, 0, 4) });
        Engine.Run(3);
        units.Single(u => u.Team == Teams.TEAM_A).ReceiveDamage(1000);
        // Half a second falls inside the end screen's second, so team B dies after team A was
        // already emptied.
        Engine.Run(0.5f);
        units.Single(u => u.Team == Teams.TEAM_B).ReceiveDamage(1000);
        Engine.Run(10);
        Assert.Equal("DEFEAT", Text("Canvas/StatusPanel/Status"));
        Assert.Equal("Loose", GameManager.Instance.GameStatus);

        // sandbox: the winner's colour, then back to placement after 3 s
        Fresh(true, 1);
        knights = MetaData.Instance.Knights;
        units = Battle(new[] { Unit(knights, 0, 0, 0) }, new[] { Unit(knights, 0, 0, 4) });
        Engine.Run(3);
        units.Single(u => u.Team == Teams.TEAM_B).ReceiveDamage(1000);
        Engine.Run(5);
        // Team B emptied, so team A, shown as red, wins.
        Assert.Equal("TEAM RED | VICTORY", Text("Canvas/StatusPanel/Status"));
        // Three more seconds pass the 3 s return to Placement.
        Engine.Run(3);
        Assert.Equal("Placement", SceneManager.GetActiveScene().name);
    }
}
