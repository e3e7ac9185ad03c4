// The main menu's background battle: NPCManager with a few units marked IsForMainMenu, paired off
// so each one's nearest enemy is the one set for it, and StartFightForMainMenu made after them so
// they have registered when it starts the fight. Nobody dies: the menu fight goes on.
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildMainMenu_Battle()
    {
        LayerMask.Names = NpcLayers;
        Camera cam = Camera.main ?? MakeCamera(new Vector3(0, 10, -10));
        // the menu camera can shake when the giant strikes
        if (CameraMovement.Instance == null)
        {
            var moves = cam.gameObject.AddComponent<CameraMovement>();
            moves.StartPos = cam.transform;
            moves.xMinLimit = moves.yMinLimit = moves.zMinLimit = -100;
            moves.xMaxLimit = moves.yMaxLimit = moves.zMaxLimit = 100;
        }
        Make<PathologicalGames.SpawnPool>("Projectiles");
        var field = Make<BoxCollider>("Field");
        field.size = new Vector3(60, 1, 60);
        field.transform.position = new Vector3(0, -0.5f, 0);

        GameObject managerObj = Make("MenuBattle");
        var spawner = managerObj.AddComponent<NPCSpawner>();
        var manager = managerObj.AddComponent<NPCManager>();
        Transform hidden = Make("MenuLabels", managerObj.transform).transform;
        hidden.gameObject.SetActive(false);
        spawner.TeamA_Price = MakeText("A", hidden, "0");
        spawner.TeamA_Members = MakeText("A", hidden, "0/0");
        spawner.TeamB_Price = MakeText("B", hidden, "0");
        spawner.TeamB_Members = MakeText("B", hidden, "0/0");
        spawner.LevelSpawnNumber = new[] { 0, 0, 0, 0, 0, 0 };
        spawner.LevelCash = new[] { 0, 0, 0, 0, 0, 0 };
        manager.Play = MakeButton("MenuPlay", hidden);
        manager.offsetPoint = Units.OffsetPoint;

        // pairs: a footman against a giant, an archer against a footman
        MenuUnit("Footman", NPCTeams.TeamA, new Vector3(-4, 0, -1.5f));
        MenuUnit("Giant", NPCTeams.TeamB, new Vector3(-4, 0, 1.5f));
        MenuUnit("Archer", NPCTeams.TeamA, new Vector3(6, 0, -4));
        MenuUnit("Footman", NPCTeams.TeamB, new Vector3(6, 0, 4));
        Make<StartFightForMainMenu>("StartFight");
        Make<BattleWatch>("MenuWatch");
    }

    static void MenuUnit(string kind, NPCTeams team, Vector3 position)
    {
        GameObject unit = Object.Instantiate(Units.Prefab(kind), position, Quaternion.identity);
        unit.name = kind;
        var npc = unit.GetComponent<NPCBehaviour>();
        npc.IsForMainMenu = true;
        npc.Team = team;
        npc.Health = 100000;
        npc.Damage = 10;
        npc.AttackRange = kind == "Archer" ? 100 : 6;
        npc.AttackDelay = 1;
        unit.GetComponent<NPCMovement>().MoveSpeed = 3;
    }
}
