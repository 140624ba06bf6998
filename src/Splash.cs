using UnityEngine;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Waits 5 seconds and then loads scene index 1 through Fun.
		Invoke ("Fun", 5f);
	
	}

	void Fun(){

		Application.LoadLevel (1);

	}
	// Update is called once per frame
	void Update () {
	
	}
}
