/*
 * Runs a brief slow-motion shot: SetTarget aims this camera at a transform, turns off the main
 * camera and player controls and sets time scale to 0.2. ResetTimer then restores all of that and
 * hides ActionObj.
 */
using System.Collections;
using UnityEngine;
using CnControls;

public class ActionCamera : MonoBehaviour {

    public Transform Target;

    public GameObject MainCameraObj;
    public CanvasGroup PlayerControls;
    public GameObject ActionObj;

	// Update is called once per frame
	void Update () {
        if (Target)
        {
            transform.LookAt(Target);
        }
		
	}

    public void SetTarget(Transform target)
    {
        Target = target;
        MainCameraObj.SetActive(false);
        ToggleControls(false);
        Time.timeScale = 0.2f;
        StartCoroutine(ResetTimer());
    }

    IEnumerator ResetTimer()
    {
        // WaitForSeconds counts scaled time, so at a time scale of 0.2 these 0.8 seconds last
        // about 4 real seconds.
        yield return new WaitForSeconds(0.8f);
        MainCameraObj.SetActive(true);
        ToggleControls(true);
        Time.timeScale = 1f;
        ActionObj.SetActive(false);
    }

    public void ToggleControls(bool State)
    {
        if (State)
        {
            PlayerControls.alpha = 1;
        }
        PlayerControls.interactable = State;
        PlayerControls.blocksRaycasts = State;
    }

}
