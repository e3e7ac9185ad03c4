using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress and settings, written and read by GSF_SaveLoad. A fresh instance holds a
/// new player's defaults.
/// </summary>
[Serializable]
public class SaveData
{
    private static SaveData instance;

    public string PlayerName = "Player";
    public int Coins = 1000;
    public int Gems = 0;
    public int XP = 0;                              //Progress toward the next rank, not a lifetime total
    public Rank CurrentRank = Rank.Recruit;
    public bool BarbarianUnlocked = false;
    public bool HighElvesUnlocked = false;
    public bool Postprocessing = true;
    public int qualitysetting = 1;                  //Quality slider step 0 to 2, not the quality level
    /// <summary>
    /// One entry per meta character in meta-list order, so CharacterIDs[i] is character i;
    /// GameMeta.InitializeMetaList keeps it so.
    /// </summary>
    public List<SavedCharacter> CharacterIDs = new List<SavedCharacter>();

    /// <summary>
    /// Set by the splash screen before loading progress; a scene reached without it still gets a
    /// new player's data.
    /// </summary>
    public static SaveData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveData();
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
