using UnityEngine;

/// <summary>
/// Adds nothing to MoveCamera; CameraController uses it only to switch first-person view on and
/// off.
/// </summary>
public class MoveCamera1stPerson : MoveCamera {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
