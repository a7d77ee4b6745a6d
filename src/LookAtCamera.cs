/*
 * Turns this object every frame so it faces away from the object named 3rdPersonCamera, which is
 * found once in Start.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	Transform transform;
	Transform cameraTransform;

	void Start () {
		transform = base.transform;
		cameraTransform = GameObject.Find("3rdPersonCamera").transform;
	}

	void Update () {
		transform.rotation = Quaternion.LookRotation(transform.position - cameraTransform.position);
	}

}
