/*
 * Keeps per-army lists of meta data as a singleton that survives scene loads. Start replaces each
 * list with a new one and fills it from GameMeta.GetMetaList by matching Army, keeping the meta
 * list's order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Meta : MonoBehaviour {

    public List<GameMetaData> Knights;
    public List<GameMetaData> Orcs;
    public List<GameMetaData> Skeletons;
    public List<GameMetaData> Goblins;
    public List<GameMetaData> Barbarians;
    public List<GameMetaData> Elves;

    public static Meta Instance { get; private set; }

    void Awake()
    {
        // A second instance keeps the first as Instance and does not destroy itself.
        if (Instance != null)
            return;

        Instance = this;
    }

    void Start()
    {
        // Assigning new lists discards whatever the inspector held, so the lists reflect GameMeta
        // only after Start.
        Knights = new List<GameMetaData>();
        Orcs = new List<GameMetaData>();
        Skeletons = new List<GameMetaData>();
        Goblins = new List<GameMetaData>();
        Barbarians = new List<GameMetaData>();
        Elves = new List<GameMetaData>();

        FilterData(ArmyType.Knights, Knights);
        FilterData(ArmyType.Orcs, Orcs);
        FilterData(ArmyType.Skeletons, Skeletons);
        FilterData(ArmyType.Goblins, Goblins);
        FilterData(ArmyType.Barbarian, Barbarians);
        FilterData(ArmyType.HighElves, Elves);


        DontDestroyOnLoad(gameObject);
    }


    void FilterData(ArmyType Army, List<GameMetaData> armyList)
    {
        List<GameMetaData> list = GameMeta.GetMetaList();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Army == Army)
            {
                armyList.Add(list[i]);
            }
        }
    }
}
