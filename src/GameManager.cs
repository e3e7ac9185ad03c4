using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Session state shared by every scene: the mode and level being played, the armies chosen, the
/// unit selected for placing and how the battle ended. Created on first use, it lives for the
/// whole run.
/// </summary>
public class GameManager
{
    private static GameManager instance;

    // Session
    public bool Initialized;                        //Progress and meta loaded by the splash screen
    public bool Sandbox;
    public int CurrentLevel = 1;                    //1-based, so level 1 reads index 0 of level tables
    public int SelectedArmy;                        //Grid battle roster: 0 Orcs, 1 Knights, 2 Skeletons
    public ArmyType ArmyA = ArmyType.Knights;
    public ArmyType ArmyB = ArmyType.Orcs;

    // Placing
    public NPCTeams PlacingTeam;
    public bool BattleStarted;
    public bool isPlacing;
    public GameObject Prefab_to_Instantiate;
    public CharacterMeta MetaOfPlayer;              //The selected unit at its upgrade
    public int characterId;
    public int UpgradeId;
    public int PriceOfObjectToInstantiate;
    public int placedAmount;                        //Coin value of the generated enemy force

    // Grid Battle
    public int SessionStatus;                       //1 once placed teams are handed on to the battle
    public List<CellProperties> TeamA = new List<CellProperties>();
    public List<CellProperties> TeamB = new List<CellProperties>();

    // Result
    public int Objectives = 1;                      //A level's objective is to win its battle
    public string GameStatus = string.Empty;        //"Complete" after a win, "Loose" after a loss

    private GameManager()
    {
    }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }

            return instance;
        }
    }

    /// <summary>
    /// The battle is won: the status is set and the rewards already given are saved.
    /// </summary>
    public void TaskComplete()
    {
        GameStatus = "Complete";
        Debug.Log((Sandbox ? "Sandbox" : "Level " + CurrentLevel) + " complete");
        GSF_SaveLoad.SaveProgress();
    }

    /// <summary>
    /// The battle is lost. Callers check GameStatus "Loose" so this runs once per loss; Reason
    /// tells which battle reported it (0 grid battle, 1 NPC battle).
    /// </summary>
    public void GameLoose(int Reason)
    {
        GameStatus = "Loose";
        Debug.Log("Level " + CurrentLevel + " lost (" + Reason + ")");
        GSF_SaveLoad.SaveProgress();
    }
}
