/// <summary>
/// Scene names, loaded by name (GSF_SplashScreen) and listed in build order, so each member's
/// value is its build index. MatrixGrid loads Placement by its index after a sandbox battle.
/// </summary>
public enum Scenes
{
    SplashScreen,   // 0 GSF_SplashScreen
    MainMenu,       // 1 StartFightForMainMenu, GraphicsSettings
    ArmySelection,  // 2 ArmySelectHighlighter, ArmySelection
    Placement,      // 3 BattlePlacement (grid placement)
    Battlefield,    // 4 MatrixGrid, BattleManager (grid battle)
    Battle,         // 5 NPCSpawner, NPCManager (placement and battle)
    Upgrades,       // 6 UpgradeCharacters
    GameMetaDemo    // 7 GameMetaDemo
}
