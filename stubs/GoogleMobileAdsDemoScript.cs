// Stand-in for the ad plug-in's banner script: there is no ad service here, so hiding the banner is
// written to the log.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour {

	public void HideAd () {
		Debug.Log("Banner hidden");
	}
}
