/*
 * When enabled, this clears the crossword completion flag and forces a 16:9 aspect, landscape
 * orientation and no sleep.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	void OnEnable(){
		Crossword.completeGame = false;
		Camera.main.aspect = 16.0f / 9.0f;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
}
