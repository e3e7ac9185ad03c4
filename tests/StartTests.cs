/*
 * Tests the game's startup path by loading scenes and stepping the engine with Engine.Step and
 * Engine.Run. They cover the splash scene loading saved progress and unit meta only once before it
 * moves to the main menu, and the meta demo log built from UnitTable.csv. They also cover
 * per-character meta lookups with upgrade availability, and re-importing the table. All tests
 * share static singletons such as SaveData.Instance, so each one starts with TestWorld.NewRun.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    /// <summary>
    /// Drops the header with Skip(1) and blank lines, leaving one row per upgrade level; column 1
    /// is read as the unit name.
    /// </summary>
    static string[] TableRows()
    {
        return File.ReadAllLines(Path.Combine(Resources.Root, "UnitTable.csv")).Skip(1).Where(l => l.Trim().Length > 0).ToArray();
    }

    [Fact]
    public void SplashLoadsProgressAndMetaOnceThenTheNextScene()
    {
        TestWorld.NewRun();
        SaveData.Instance.Coins = 1234;
        SaveData.Instance.CharacterIDs.Add(new SavedCharacter { CharacterID = 3, UpgradeID = 2 });
        GSF_SaveLoad.SaveProgress();
        // A fresh SaveData means the coins and characters asserted below can only come from what
        // the splash loads back.
        SaveData.Instance = new SaveData();

        SceneManager.LoadScene(0);
        Engine.Step();
        Assert.Equal("SplashScreen", SceneManager.GetActiveScene().name);
        Engine.Run(2.5f);
        Assert.True(GameManager.Instance.Initialized);
        Assert.Equal(1234, SaveData.Instance.Coins);
        // Only character 3 was saved, yet the loaded list holds IDs 0 to 13, and entry 3 keeps
        // upgrade 2.
        Assert.Equal(Enumerable.Range(0, 14), SaveData.Instance.CharacterIDs.Select(c => c.CharacterID));
        Assert.Equal(2, SaveData.Instance.CharacterIDs[3].UpgradeID);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // back at the splash, progress is not loaded again
        SaveData.Instance.Coins = 5;
        SceneManager.LoadScene("SplashScreen");
        Engine.Run(2.5f);
        // Coins stay at 5 because the second splash visit does not reload the saved 1234.
        Assert.Equal(5, SaveData.Instance.Coins);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameMetaDemoListsEveryCharacterAndMetaSplitsByArmy()
    {
        TestWorld.NewRun();
        SceneManager.LoadScene("GameMetaDemo");
        Engine.Step();
        Engine.Step();

        string log = GameObject.Find("LogText").GetComponent<Text>().text;
        string[] rows = TableRows();
        foreach (string name in rows.Select(r => r.Split(',')[1]).Distinct())
            Assert.Contains("Name : <color=black>" + name + "</color>", log);
        // Splitting on the marker gives one more piece than there are matches, so subtracting one
        // counts the entries, which must equal the number of table rows.
        Assert.Equal(rows.Length, log.Split("Upgrade Level (").Length - 1);
        Assert.Contains("Health : <color=black>120</color>, Damage : <color=black>16</color>", log);

        Assert.Equal(new[] { "Footman", "Longbowman", "Knight", "Warship", "Gryphon" }, Meta.Instance.Knights.Select(m => m.CharacterName));
        Assert.Equal(3, Meta.Instance.Goblins.Count);
        Assert.Empty(Meta.Instance.Barbarians);
        Assert.Empty(Meta.Instance.Elves);
    }

    [Fact]
    public void CharacterMetaAndUpgradeAvailabilityFollowTheSavedUpgrade()
    {
        TestWorld.NewRun();
        GameMeta.InitializeMetaList();

        // Goblin (id 9) has four upgrades, Knight (id 2) one
        Assert.Equal(95, GameMeta.GetCharacterMeta(9, 2).CharacterAttributes.Health);
        Assert.Equal(120, GameMeta.GetCharacterMeta(9, 7).CharacterAttributes.Health);
        Assert.Equal("Goblin", GameMeta.GetCharacterMeta(9, 0).CharacterName);
        Assert.NotNull(GameMeta.GetCharacterMeta(9, 0).Prefab);
        Assert.True(GameMeta.IsUpgradeAvailable(9));
        SaveData.Instance.CharacterIDs[9].UpgradeID = 3;
        // With the saved upgrade at 3, Goblin has no further upgrade; id 14 lies past the fourteen
        // characters.
        Assert.False(GameMeta.IsUpgradeAvailable(9));
        Assert.False(GameMeta.IsUpgradeAvailable(2));
        Assert.False(GameMeta.IsUpgradeAvailable(14));
    }

    [Fact]
    public void ImportingAgainGivesTheLoadedAssetTheNewList()
    {
        TestWorld.NewRun();
        WritingScriptableObject asset = WritingScriptableObject.Instance;
        var before = GameMeta.GetMetaList();

        ReadDataFromJSON.Instance.GetData(Path.Combine(Resources.Root, "UnitTable.csv"));

        // The import keeps the same asset but replaces its list with a new 14-entry object.
        Assert.Same(asset, WritingScriptableObject.Instance);
        Assert.NotSame(before, GameMeta.GetMetaList());
        Assert.Equal(14, GameMeta.GetMetaList().Count);
    }
}
