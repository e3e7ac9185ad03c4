/*
 * At start, makes the loaded scene named SceneName the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetActiveScene : MonoBehaviour 
{
    public string SceneName;

	// Use this for initialization
	void Start () 
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(SceneName));
	}
}
