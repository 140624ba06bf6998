/*
 * On Start, gets Unity's current Android activity and creates a Java sound helper initialized with
 * it. The helper is kept in the static activity field for any script to reach.
 */
using UnityEngine;

public class SoundPoolInit : MonoBehaviour {

	private AndroidJavaObject testobj;
	private AndroidJavaObject playerActivityContext;
	public static AndroidJavaObject activity;
	// Use this for initialization
	void Start () {

		AndroidJavaObject jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");

		activity = new AndroidJavaObject("com.garvavex.soundpool.SoundPoool");
		activity.Call ("initSound", playerActivityContext);

	}
}
