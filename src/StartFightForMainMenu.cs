using UnityEngine;

/// <summary>
/// Starts a battle as soon as the main menu scene loads.
/// </summary>
public class StartFightForMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
        NPCManager.Instance.StartBattleForMainMenu();

	}
	

}
