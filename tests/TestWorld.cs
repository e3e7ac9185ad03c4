using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// A fresh world with the imported unit table, or a tiny meta asset of the test's own registered as
// the import would (with the example's placeholder art).
static class TestWorld
{
    // a new run: empty world, the host's scenes and assets, a data folder of its own, no session
    public static void NewRun(string dataPath = null)
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SaveData.Instance = new SaveData();
        SceneBuilder.Install();
    }

    public static void Fresh(params GameMetaData[] meta)
    {
        NewRun();
        typeof(WritingScriptableObject).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        if (meta.Length > 0)
        {
            var asset = ScriptableObject.CreateInstance<WritingScriptableObject>();
            asset.SetMeta(meta.ToList());
            Resources.Register(ReadDataFromJSON.Instance.DatabaseAssetName, asset);
            Units.Assign(asset.MetaData);
        }
        GameMeta.InitializeMetaList();
    }

    // a character with one upgrade level
    public static GameMetaData Unit(string name, ArmyType army, CharacterTypes type, int health, int damage, float range, int coins)
    {
        var attributes = new CharacterAttribute { Health = health, Damage = damage, Speed = 3, AttackRange = range, AttackDelay = 1, CoinsPrice = coins };
        return new GameMetaData { CharacterName = name, Army = army, CharacterType = type, CharacterAttributes = new List<CharacterAttribute> { attributes } };
    }

    public static void Load(string scene, bool sandbox, int level = 1)
    {
        GameManager.Instance.Sandbox = sandbox;
        GameManager.Instance.CurrentLevel = level;
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    // what is printed while the action runs (the engine's log included)
    public static string Logged(System.Action run)
    {
        var log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try { run(); } finally { System.Console.SetOut(console); }
        return log.ToString();
    }

    public static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
    public static void Tap(float x, float z) { Program.Tap(new[] { x, z }); }
}
