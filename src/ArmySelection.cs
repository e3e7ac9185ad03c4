/*
 * ShowClass hides every armyClass entry and then activates the given one, which may itself be in
 * the array. SwitchHighlighted reparents a highlight image under the selected UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ArmySelection : MonoBehaviour {

    public GameObject[] armyClass;

	public GameObject HighlightedImage;

	Vector3 newPos;


    public void ShowClass(GameObject showingClass)
    {
        for (int i = 0; i < armyClass.Length; i++)
        {
            armyClass[i].SetActive(false);
        }

        showingClass.SetActive(true);

    }

	public void SwitchHighlighted(){
	

		HighlightedImage.transform.parent = EventSystem.current.currentSelectedGameObject.transform;
		// Zero offsets put the image's edges exactly on its anchors within the new parent.
		HighlightedImage.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
		HighlightedImage.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);

	}


}
