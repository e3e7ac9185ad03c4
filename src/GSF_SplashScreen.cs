using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class GSF_SplashScreen : MonoBehaviour {
	

	[Header("Scene Selection")]
	public Scenes NextScene;

	[Header("Scene Settings")]
	public float WaitTime;

	// Use this for initialization
	void Start () {
		
		// Time scale and audio pause are global, so any paused state left from an earlier scene is
		// cleared here.
		Time.timeScale = 1;
		AudioListener.pause = false; //for audio listener
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Once Initialized is set, later runs of this screen skip reloading progress and meta
		// data.
		if(!GameManager.Instance.Initialized){ //First load
			InitializeGame();
			GameMeta.InitializeMetaList();
		}

		StartCoroutine(StartGame());
		
	}
	
	void InitializeGame(){ //First load
		
		SaveData.Instance = new SaveData();
		GSF_SaveLoad.LoadProgress(); //Load previous progress
		
		GameManager.Instance.Initialized = true; //Set game state to initialized so we dont reinitialize
		
	}

	IEnumerator StartGame(){
		yield return new WaitForSeconds(WaitTime);
		// The scene is loaded by the enum member's name, which must match a scene in the build
		// settings.
		SceneManager.LoadScene(NextScene.ToString());
	}
}
