/*
 * Exercises the placement screens of the army-selection, battle grid and plane scenes.
 * TestWorld.Fresh resets progress, and TestWorld.Load opens a scene in sandbox or level mode, with
 * an optional level. Roster buttons pick a unit and the team it is placed for, class buttons set
 * the unit id and price, and taps at world points place units or, after AddRemove, remove them.
 * Sandbox labels show coins spent, while level mode shows cash left, so the same placement moves
 * the two in opposite directions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlacementTests
{
    [Fact]
    public void ArmyButtonsChooseArmiesButLockedOnesKeepTheOldChoice()
    {
        TestWorld.Fresh();
        TestWorld.Load("ArmySelection", false);
        Program.Press("ArmyA1");
        // ArmyA5 is locked at first, so the army chosen by ArmyA1 stays selected.
        Program.Press("ArmyA5");
        Assert.Equal(ArmyType.Skeletons, GameManager.Instance.ArmyA);
        Assert.Equal("ArmyA5", GameObject.Find("MarkerA").transform.parent.name);
        // Once the Barbarian army is unlocked in the save, the same button changes the choice.
        SaveData.Instance.BarbarianUnlocked = true;
        Program.Press("ArmyA5");
        Assert.Equal(ArmyType.Barbarian, GameManager.Instance.ArmyA);
        Program.Press("RangedTab");
        // The tabs switch panels: the melee panel is gone from the scene and the highlight moves
        // under the pressed tab.
        Assert.Null(GameObject.Find("MeleePanel"));
        Assert.NotNull(GameObject.Find("RangedPanel"));
        Assert.Equal("RangedTab", GameObject.Find("Highlight").transform.parent.name);
    }

    [Fact]
    public void RosterShowsTheArmysUnitsAndSelectsOne()
    {
        TestWorld.Fresh();
        TestWorld.Load("Battle", true);
        var rosterA = GameObject.Find("RosterA").GetComponentsInChildren<ShowImageOnButtons>();
        Assert.Equal(new[] { "Footman", "Longbowman", "Knight", "Warship", "Gryphon" }, rosterA.Select(b => b.Name.text));
        Assert.Equal("70", rosterA[1].PriceTextBox.text);
        Assert.Equal("60", rosterA[1].Health.text);
        Program.Press("RosterA/Longbowman");
        Assert.Equal("Longbowman", GameManager.Instance.MetaOfPlayer.CharacterName);
        Assert.Equal(NPCTeams.TeamA, GameManager.Instance.PlacingTeam);
        // Only the pressed roster button's highlighter is active.
        Assert.Equal(new[] { false, true, false, false, false }, rosterA.Select(b => b.Highlighter.activeSelf));
        // the class buttons, joined by SetListener, show the stats and set the unit and price
        Program.Press("ClassPanel/Troll");
        Assert.Equal("30", TestWorld.Text("Canvas/Placement/ClassPanel/Damage"));
        Assert.Equal(5, GameManager.Instance.characterId);
        Assert.Equal(250, GameManager.Instance.PriceOfObjectToInstantiate);
    }

    [Fact]
    public void SandboxCellsTakeUnitsWithinTheLimitAndRemovalRefunds()
    {
        TestWorld.Fresh();
        TestWorld.Load("Battle", true);
        NPCManager manager = NPCManager.Instance;
        // The 24 cells alternate dark and light materials, as the first two renderers show.
        Assert.Equal(24, manager.GridA.transform.childCount);
        Assert.Equal(new[] { "Grid Dark", "Grid Light" }, manager.GridA.GetComponentsInChildren<MeshRenderer>().Take(2).Select(r => r.sharedMaterial.name));
        // Lowers the team A limit to 2 so the fifth tap below goes past it.
        NPCSpawner.Instance.sandboxNumberTeamA = 2;
        TestWorld.Tap(-5, -14);                       // nothing selected
        Program.Press("ClassPanel/Footman");
        TestWorld.Tap(-5, -14);
        TestWorld.Tap(-5, -14);                       // occupied
        TestWorld.Tap(-3, -14);
        TestWorld.Tap(-1, -14);                       // past the limit
        Assert.Equal(2, GameObject.Find("TeamA Units").transform.childCount);
        // Two Footmen at 50 each show as 100 spent. The "/10" part of the members label does not
        // follow the lowered limit.
        Assert.Equal("100", TestWorld.Text("TeamA_Price"));
        Assert.Equal("2/10", TestWorld.Text("TeamA_Members"));
        CellInfo cell = manager.GridA.transform.GetChild(0).GetComponent<CellInfo>();
        Assert.Equal("Footman", cell.GetObjectOccupied().name);
        Engine.Run(0.6f);
        // Play stays disabled until team B has a unit as well. The 0.6 s runs give the button time
        // to update.
        Assert.False(manager.Play.interactable);
        Program.Press("ClassPanel/Troll");
        TestWorld.Tap(-5, 8);
        Engine.Run(0.6f);
        Assert.True(manager.Play.interactable);
        Program.Press("AddRemove");
        TestWorld.Tap(-5, -14);
        Assert.False(cell.GetBoolOccupied());
        // Removal refunds the Footman's 50, so the spent label drops from 100 to 50.
        Assert.Equal("50", TestWorld.Text("TeamA_Price"));
        Assert.Equal("1/10", TestWorld.Text("TeamA_Members"));
        Assert.Equal(1, manager.TeamACount);
    }

    [Fact]
    public void LevelModeSpendsCashPlacesTheEnemyForceAndKeepsTeamBClosed()
    {
        TestWorld.Fresh();
        TestWorld.Load("Battle", false, 1);
        var enemy = Object.FindObjectOfType<AutoLevelGeneration>();
        Transform teamB = GameObject.Find("TeamB Units").transform;
        Assert.Equal(2, teamB.childCount);
        Transform gridB = NPCManager.Instance.GridB.transform;
        foreach (Transform unit in teamB)
        {
            int cell = Enumerable.Range(0, gridB.childCount).First(i => gridB.GetChild(i).position == unit.position);
            // The grid has 18 columns per row, so index / 18 is the row and index % 18 the column.
            // Enemies land only in rows 0–5 and columns 0–8.
            Assert.InRange(cell / 18, 0, 5);
            Assert.InRange(cell % 18, 0, 8);
        }
        int sum = teamB.Cast<Transform>().Sum(t => GameMeta.GetCharacterMeta(t.GetComponent<NPCBehaviour>().CharacterId, 0).CharacterAttributes.CoinsPrice);
        Assert.Equal(sum, GameManager.Instance.placedAmount);
        // The enemy force's spent amount is the sum of its units' CoinsPrice.
        Assert.Equal(sum.ToString(), TestWorld.Text("TeamB_Price"));
        Assert.Equal("2/2", TestWorld.Text("TeamB_Members"));

        Program.Press("ClassPanel/Longbowman");
        // In level mode team B's grid refuses placement even with a unit selected.
        TestWorld.Tap(-18, 6);                        // team B's grid: closed in level mode
        Assert.Equal(2, teamB.childCount);
        for (int i = 0; i < 5; i++) TestWorld.Tap(-18 + 1.5f * i, -34);
        Transform teamA = GameObject.Find("TeamA Units").transform;
        Assert.Equal(4, teamA.childCount);             // the level's unit limit
        // Four Longbowmen at 70 cost 280 and leave 120, so level 1 starts team A with 400.
        Assert.Equal("120", TestWorld.Text("TeamA_Price"));
        Assert.Equal("4/4", TestWorld.Text("TeamA_Members"));
        Program.Press("AddRemove");
        TestWorld.Tap(-18, -34);
        // Removing one refunds 70: 120 + 70 = 190.
        Assert.Equal("190", TestWorld.Text("TeamA_Price"));
        Program.Press("AddRemove");
        Program.Press("ClassPanel/Troll");
        // The Troll costs 250, more than the 190 left, so it is refused and three units remain.
        TestWorld.Tap(-18, -34);                       // 250 coins needed, 190 left
        Assert.Equal(3, teamA.childCount);
    }

    [Fact]
    public void PlanePlacingNeedsTheSelectedTeamsGround()
    {
        TestWorld.Fresh();
        TestWorld.Load("BattlePlane", true);
        // The plane has 20 deployment points instead of grid cells.
        Assert.Equal(20, GameObject.Find("Deployment").transform.childCount);
        Program.Press("RosterB/Troll");
        Program.Press("ClassPanel/Troll");
        // With team B selected in the roster, a tap on team A's ground places nothing.
        TestWorld.Tap(-3, -12);                       // team A's ground
        Assert.Equal(0, GameObject.Find("TeamA Units").transform.childCount);
        TestWorld.Tap(-3, 10);
        Assert.True(Vector3.Distance(new Vector3(-3, 0, 10), GameObject.Find("TeamB Units").transform.GetChild(0).position) < 0.01f);
        Assert.Equal("250", TestWorld.Text("TeamB_Price"));
        // removal takes off the removed unit's price, whichever unit is selected
        Program.Press("RosterB/Grunt");
        Program.Press("ClassPanel/Grunt");
        Program.Press("AddRemove");
        TestWorld.Tap(-3, 10);
        // The refund is the removed Troll's 250, not the price of the selected Grunt.
        Assert.Equal("0", TestWorld.Text("TeamB_Price"));
    }

    [Fact]
    public void UpgradesSpendGemsUpToMax()
    {
        TestWorld.Fresh();
        SaveData.Instance.Gems = 25;
        TestWorld.Load("Upgrades", false);
        Text[] prices = GameObject.Find("Rows").GetComponentsInChildren<Text>().ToArray();
        // Each row shows its next upgrade's gem price, or MAX with the button disabled when none
        // is left.
        Assert.Equal(new[] { "20", "25", "MAX" }, prices.Take(3).Select(t => t.text));
        Assert.False(prices[2].GetComponentInParent<Button>().interactable);
        Program.Press("Upgrade#1");
        Assert.Equal(1, SaveData.Instance.CharacterIDs[0].UpgradeID);
        // 25 − 20 = 5 gems, and the row's next price rises to 40.
        Assert.Equal("5", TestWorld.Text("Gems"));
        Assert.Equal("40", prices[0].text);
        Program.Press("Upgrade#1");                   // 40 gems needed, 5 held
        Assert.Equal(1, SaveData.Instance.CharacterIDs[0].UpgradeID);
        Assert.Equal("5", TestWorld.Text("Gems"));
        // Reloading from storage shows that both the gems and the upgrade level were saved.
        SaveData.Instance = new SaveData();
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(5, SaveData.Instance.Gems);
        Assert.Equal(1, SaveData.Instance.CharacterIDs[0].UpgradeID);
    }
}
