/*
 * Drives a separate cinematic camera. activate and desactivate switch its Camera and AudioListener
 * together. startFollow parents the camera to a target at zero local offset so it rides along, and
 * endFollow returns it to the parent it had at Awake. The positioning overloads set a world pose,
 * and the second then reparents the camera while keeping that pose.
 */
using UnityEngine;

public class MoveCameraCinematic : MonoBehaviour {
	
	private Transform cinematicCameraTransform;
	private AudioListener cinematicCameraAudioListener;
	
	public Transform followTarget;
	private Transform defaultParent;
	
	private void Awake() {
		cinematicCameraAudioListener = gameObject.GetComponent<AudioListener>();
		cinematicCameraTransform = transform;
		defaultParent = cinematicCameraTransform.parent;
	}
	
	public void startFollow(Transform target) {
		followTarget = target;
		cinematicCameraTransform.parent = followTarget;
		cinematicCameraTransform.localPosition = Vector3.zero;
		cinematicCameraTransform.localRotation = Quaternion.identity;
	}
	
	public void endFollow() {
		followTarget = null;
		// Setting parent keeps the world pose, so the camera stays where the target left it.
		cinematicCameraTransform.parent = defaultParent;
	}
	
	public void activate() {
		camera.enabled = true;
		cinematicCameraAudioListener.enabled = true;
	}
	
	public void desactivate() {
		camera.enabled = false;
		cinematicCameraAudioListener.enabled = false;
	}
	
	public void activateAndFollow(Transform target) {
		activate();
		startFollow(target);
	}
	
	public void desactivateAndEndFollow() {
		desactivate();
		endFollow();
	}
	
	public void positionCinematicCamera(Vector3 position, Quaternion rotation) {
		cinematicCameraTransform.position = position;
		cinematicCameraTransform.rotation = rotation;
		
	}
	
	public void positionCinematicCamera(Vector3 position, Quaternion rotation, Transform newParent) {
		positionCinematicCamera(position, rotation);
		cinematicCameraTransform.parent = newParent;
	}
}
