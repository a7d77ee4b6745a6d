using UnityEngine;

/// <summary>
/// Not the same class as InHouseAdController, which the other scripts call.
/// </summary>
public class InHouseAdsController : MonoBehaviour {

	public InHouseAdsController() { 
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
