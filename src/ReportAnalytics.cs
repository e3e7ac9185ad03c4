/*
 * Sends GameAnalytics progression events: a start at launch, a completion when the app pauses, a
 * start on resume and a completion on quit.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class ReportAnalytics : MonoBehaviour
{


    private bool isGamePause;


    // Use this for initialization
    void Start()
    {

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "GameStart");  // GameAnalytics
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause == true)
        {
            isGamePause = isPause;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GamePaused"); // GameAnalytics
        }
        else
        {
            // isGamePause makes a resume event follow only a pause seen earlier, so an unpause
            // without a recorded pause sends nothing.
            if (isGamePause == true)
            {
                isGamePause = isPause;
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "GameResume"); // GameAnalytics
            }
        }
    }


    void OnApplicationQuit()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GameQuit"); // GameAnalytics

    }


}
