/*
 * Swaps which of two GameObjects is active, this object and the one passed in, in opposite
 * directions.
 */
using UnityEngine;

public class ActiveDeactiveObjects : MonoBehaviour {

	public void ShowPanel(GameObject NextPanel)
    {
        gameObject.SetActive(false);
        NextPanel.SetActive(true);

    }
    public void HidePanel(GameObject NextPanel)
    {
        gameObject.SetActive(true);
        NextPanel.SetActive(false);


    }
}
