/*
 * Creates one button from Prefab under this transform for each meta entry whose Army matches the
 * army GameManager holds for this team. It records each entry's meta index in index and returns
 * the buttons, which are also kept in Instantiated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InstantiateButtons : MonoBehaviour {

    public CharacterTypes type;
    public NPCTeams Team;
    public GameObject Prefab;
    List<GameMetaData> GameMetaList;
    public List<int> index;

    public List<GameObject> Instantiated = new List<GameObject>();

    public List<GameObject> InitiateObjects()
    {
        GameMetaList = GameMeta.GetMetaList();
        List<GameObject> Objs = new List<GameObject>();
        // A Team other than TeamA or TeamB creates nothing and returns an empty list.
        switch (Team)
        {
            case NPCTeams.TeamA:
                for (int i = 0; i < GameMetaList.Count; i++)
                {
                    if (GameMetaList[i].Army == GameManager.Instance.ArmyA)
                    {
                        GameObject InstantiatedButton = Instantiate(Prefab, transform);
                        Objs.Add(InstantiatedButton);
                        // Appended in the same order as Objs, so index[j] is the meta position of
                        // button j.
                        index.Add(i);
                    }
                }
                break;
            case NPCTeams.TeamB:

                for (int i = 0; i < GameMetaList.Count; i++)
                {
                    if (GameMetaList[i].Army == GameManager.Instance.ArmyB)
                    {
                        GameObject InstantiatedButton = Instantiate(Prefab, transform);
                        Objs.Add(InstantiatedButton);
                        index.Add(i);
                    }

                }

                break;

        }
        Instantiated = Objs;
        return Objs;

    }

}
