/*
 * When the scene starts, picks the current level's layout and writes into each Team B cell the HP
 * of the character whose prefab that cell places, taken from the MetaData lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelCreator : MonoBehaviour 
{
    [System.Serializable]
    public class Level
    {
        public int MaxAllowedUnits;
        public List<CellProperties> TeamB = new List<CellProperties>();
    }

    public Level[] GameLevels;
    private int tempHP;

	// Use this for initialization
	void Start () 
    {
        // CurrentLevel counts from 1, so level 1 reads GameLevels[0]; a value of 0 or above the
        // array length throws.
        CacheProperties(GameLevels[GameManager.Instance.CurrentLevel - 1]);
	}

    /// <summary>
    /// Caches the properties of the characters.
    /// </summary>
    /// <param name="CurrentLevel">Current level.</param>
    private void CacheProperties(Level CurrentLevel)
    {
        for(int _inc = 0; _inc < CurrentLevel.TeamB.Count; _inc++)
        {
            // Writes the HP back onto the level's own cell entries, replacing whatever value they
            // held.
            CurrentLevel.TeamB[_inc].HP = FindCharacterDetails(CurrentLevel, _inc);
        }
    }

    /// <summary>
    /// Finds the character details stored in the Meta Datas.
    /// </summary>
    /// <returns>The character details.</returns>
    /// <param name="CurrentLevel">Current level.</param>
    /// <param name="Index">Index.</param>
    private int FindCharacterDetails(Level CurrentLevel, int Index)
    {
        // Fallback HP when the cell's prefab matches no entry in any of the three lists, which
        // includes the case where the lists are still empty.
        tempHP = 100;

        // Lists are tried in the order Orcs, Knights, Skeletons; the first with a matching prefab
        // supplies the HP, and Find returns null when nothing matches.
        if (MetaData.Instance.Orcs.Find
            (j => j.Prefab == CurrentLevel.TeamB[Index].ObjPrefab) != null)
        {
            tempHP = MetaData.Instance.Orcs.Find
            (j => j.Prefab == CurrentLevel.TeamB[Index].ObjPrefab).HP;
        }
        else if (MetaData.Instance.Knights.Find
            (j => j.Prefab == CurrentLevel.TeamB[Index].ObjPrefab) != null)
        {
            tempHP = MetaData.Instance.Knights.Find
            (j => j.Prefab == CurrentLevel.TeamB[Index].ObjPrefab).HP;
        }
        else if (MetaData.Instance.Skeletons.Find
            (j => j.Prefab == CurrentLevel.TeamB[Index].ObjPrefab) != null)
        {
            tempHP = MetaData.Instance.Skeletons.Find
            (j => j.Prefab == CurrentLevel.TeamB[Index].ObjPrefab).HP;
        }

        return tempHP;
    }
}
