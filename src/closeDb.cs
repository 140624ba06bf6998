/*
 * Mirrors this object's active state in the static isSettingPanel flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class closeDb : MonoBehaviour {

	public static bool isSettingPanel = false;

	void OnEnable(){
		isSettingPanel = true;
	}

	void OnDisable(){
		isSettingPanel = false;
	}
	
}
