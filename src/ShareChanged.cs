/*
 * Captures the current screen at the end of a frame and saves it as a PNG named by timestamp under
 * persistentDataPath. On a device it then opens an Android ACTION_SEND chooser carrying share text
 * and a file URI for the image. The isProcessing flag stops a second click from starting an
 * overlapping capture.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using UnityEngine.UI;

public class ShareChanged : MonoBehaviour {

	private bool isProcessing= false;

	public void Clicked(){

		if (!isProcessing){
			StartCoroutine(ShareScreenshot());
		}
		
	}

	public IEnumerator ShareScreenshot(){

		isProcessing = true;
		Debug.Log("shareCall");
		// Waiting for the end of the frame lets ReadPixels copy a fully rendered frame.
		yield return new WaitForEndOfFrame();
		try {
			// RGB24 drops alpha, and the texture is destroyed as soon as its PNG bytes are taken.
			Texture2D screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
			screenTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
			screenTexture.Apply();
			byte[] dataToSave = screenTexture.EncodeToPNG();
			Destroy(screenTexture);
			// The name resolves to seconds, so two shares in the same second write to the same
			// file.
			string destination = System.IO.Path.Combine(Application.persistentDataPath,System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss")+".png");
			string shareBody = "Download the most amazing game Bottle Flip. Below is the link. Thank you for supporting us \n https://bottleflip.example/download \n #Spelling #Master";
			File.WriteAllBytes(destination,dataToSave);
		
			// In the editor the PNG is still written, but no intent is sent.
			if(!Application.isEditor){
				AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
				AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
				intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));
				intentObject.Call<AndroidJavaObject>("setType","text/plain");
				intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"),shareBody);
			
				AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
				AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://"+destination);
				intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			
				// The type is set a second time, and the later value "image/png" replaces "text/plain".
				intentObject.Call<AndroidJavaObject>("setType","image/png");
				AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
				// The intent is started from Unity's current Android activity.
				AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");	currentActivity.Call ("startActivity", intentObject);
			}
		} finally {
			// Reset in the same frame, since nothing after WaitForEndOfFrame yields again, and also when a
			// share call throws.
			isProcessing = false;
		}

	}
}
