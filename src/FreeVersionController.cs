/*
 * Shows the free-version objects only when the FULL_VERSION pref is 0 or unset.
 */
using UnityEngine;

public class FreeVersionController : MonoBehaviour {

	public GameObject freeObjects;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("FULL_VERSION") == 0){
			freeObjects.active = true;
		} else {
			freeObjects.active = false;
		}
	}
	
}
