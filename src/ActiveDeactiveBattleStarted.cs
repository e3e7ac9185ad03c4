/*
 * Switches the UI between panel states by setting alpha, interactable and blocksRaycasts on two
 * CanvasGroups. It also hands camera control from the PlacementCamera component to the
 * CameraMovement component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveDeactiveBattleStarted : MonoBehaviour {

    public CanvasGroup BattlePanel,OtherPanel;
    public PlacementCamera cam;
    public CameraMovement control;
	
	
	public void ShowBattlePanel()
    {
        // Leaves both groups at alpha 0 and blocking no raycasts, so neither panel shows or takes
        // input; placement camera is then turned off and movement control on.
        BattlePanel.alpha = 0;
        BattlePanel.interactable = false;
        BattlePanel.blocksRaycasts = false;

        OtherPanel.alpha = 0;
        OtherPanel.interactable = false;
        OtherPanel.blocksRaycasts = false;

        cam.enabled = false;
        control.enabled = true;
    }
    public void HideBattlePanel(bool check)
    {
        // Both branches write the same values: battle panel hidden, other panel shown and
        // clickable, camera movement on and placement camera off.
        if(check== true)
        {
            BattlePanel.alpha = 0;
            BattlePanel.interactable = false;
            BattlePanel.blocksRaycasts = false;

            OtherPanel.alpha = 1;
            OtherPanel.interactable = true;
            OtherPanel.blocksRaycasts = true;

            control.enabled = true;
            cam.enabled = false;
        }

        else if(check == false)
        {
            BattlePanel.alpha = 0;
            BattlePanel.interactable = false;
            BattlePanel.blocksRaycasts = false;

            OtherPanel.alpha = 1;
            OtherPanel.interactable = true;
            OtherPanel.blocksRaycasts = true;

            control.enabled = true;
            cam.enabled = false;
        }
       
    }
}
