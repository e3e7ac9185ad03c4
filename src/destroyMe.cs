using UnityEngine;

/// <summary>
/// Removes its own GameObject once deathtimer seconds of scaled game time have passed (default 10).
/// </summary>
public class destroyMe : MonoBehaviour {

	private float timer;
	public float deathtimer = 10 ;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= deathtimer){
			Destroy(this.gameObject);
			}
		
	}

}
