/*
 * Records which army a team picked from a UI button by moving a highlight object under the clicked
 * button and writing the matching ArmyType into GameManager's ArmyA or ArmyB. Choices 1 to 4
 * always apply, while 5 and 6 apply only when SaveData marks that army unlocked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ArmySelectHighlighter : MonoBehaviour {

    public Transform Army;
    public NPCTeams Team = NPCTeams.TeamA;

	/// <summary>
	/// Local position given to the highlight inside the selected button.
	/// </summary>
	public Vector3 vec;

    public void OnClick(int i)
    {
		Army.gameObject.SetActive (true);
		// Reparents to whichever UI object the EventSystem reports as selected, so the button
		// click must have set that selection first.
		Army.transform.parent = EventSystem.current.currentSelectedGameObject.transform;
		Army.GetComponent<RectTransform> ().localPosition = vec;

        if (Team == NPCTeams.TeamA)
        {
            switch (i)
            {
                case 1:GameManager.Instance.ArmyA = ArmyType.Skeletons;
                    break;

                case 2:GameManager.Instance.ArmyA = ArmyType.Goblins;
                    break;

                case 3:GameManager.Instance.ArmyA = ArmyType.Knights;
                    break;

                case 4:GameManager.Instance.ArmyA = ArmyType.Orcs;
                    break;

                // If BarbarianUnlocked is false nothing is written, so ArmyA keeps its earlier
                // value.
                case 5:
                    if (SaveData.Instance.BarbarianUnlocked)
                    {
                        GameManager.Instance.ArmyA = ArmyType.Barbarian;
                    }
                    break;

                case 6:
                    if (SaveData.Instance.HighElvesUnlocked)
                    {
                        GameManager.Instance.ArmyA = ArmyType.HighElves;
                    }
                    break;
            }
        }
        else if (Team == NPCTeams.TeamB)
        {
            // Same mapping as team A, written to ArmyB; any i outside 1 to 6 changes neither army.
            switch (i)
            {
                case 1:
                    GameManager.Instance.ArmyB = ArmyType.Skeletons;
                    break;

                case 2:
                    GameManager.Instance.ArmyB = ArmyType.Goblins;
                    break;

                case 3:
                    GameManager.Instance.ArmyB = ArmyType.Knights;
                    break;

                case 4:
                    GameManager.Instance.ArmyB = ArmyType.Orcs;
                    break;

                case 5:
                    if (SaveData.Instance.BarbarianUnlocked)
                    {
                        GameManager.Instance.ArmyB = ArmyType.Barbarian;
                    }
                    break;

                case 6:
                    if (SaveData.Instance.HighElvesUnlocked)
                    {
                        GameManager.Instance.ArmyB = ArmyType.HighElves;
                    }
                    break;
            }
        }
    }

}
