/*
 * Builds the unit buttons for every panel at startup. Each button's ShowImageOnButtons gets its
 * team's icon, character and upgrade ids from SaveData, its position and its panel's full button
 * list. Once all panels are built, the ClassContainer on the same object attaches its click
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonsInstantiateManager : MonoBehaviour
{

    //=>These Instantiates all the panels according to instantiats button script

    public InstantiateButtons[] AllPanels;
    List<GameObject> Objs;
    List<int> indices;
    int characterId, upgradeId;
    public ShowSpecificationOfArmyMan specification;

    ClassContainer Container;

    public GameObject Locked;

    // Use this for initialization
    void Start()
    {
        Container = GetComponent<ClassContainer>();

        for (int i = 0; i < AllPanels.Length; i++)
        {
            Objs = AllPanels[i].InitiateObjects();
            // index holds each created button's meta position, which is used again as the SaveData
            // entry to read.
            indices = AllPanels[i].index;

            print(indices.Count + "   " + Objs.Count);
            for (int j = 0; j < Objs.Count; j++)
            {
                characterId = SaveData.Instance.CharacterIDs [indices [j]].CharacterID;
                upgradeId = SaveData.Instance.CharacterIDs [indices [j]].UpgradeID;

                if (AllPanels[i].Team == NPCTeams.TeamA)
                    Objs[j].GetComponent<ShowImageOnButtons>().picture = GameMeta.GetMetaList()[characterId].IconA;
                else if (AllPanels[i].Team == NPCTeams.TeamB)
                    Objs[j].GetComponent<ShowImageOnButtons>().picture = GameMeta.GetMetaList()[characterId].IconB;

                Objs[j].GetComponent<ShowImageOnButtons>().Team = AllPanels[i].Team;
                Objs[j].GetComponent<ShowImageOnButtons>().characterId = characterId;
                Objs[j].GetComponent<ShowImageOnButtons>().UpgradeId = upgradeId;
                Objs[j].GetComponent<ShowImageOnButtons>().x = j;
                // Every button in a panel shares this one list, which lets a button switch off the
                // others' highlights.
                Objs[j].GetComponent<ShowImageOnButtons>().Siblings = Objs ;

            }
        }
        Container.SetListener();
    }
}
