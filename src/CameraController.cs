/*
 * Routes input and settings to one of three camera behaviours: third-person, first-person and
 * cinematic. The active flags decide which one rotate, endRotation, getCameraRotation and
 * getActiveCameraTransform use, and Start clears the flag of any component left unassigned.
 * toggleActiveCamera switches between first and third person by enabling one component and its
 * camera and disabling the other. toggleCinematic turns off the current view's camera and starts
 * the cinematic one, optionally placed at the current view's pose; switching back restores the
 * view the flags still name.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	public MoveCamera3rdPerson camera3Person;
	public MoveCamera1stPerson camera1Person;
	public MoveCameraCinematic cameraCinematic;
	
	public bool camera1pActive;
	public bool cameraCinematicActive;
	public bool camera3pActive = true;
	
	void Start(){
		if (!camera3Person) {
			camera3pActive = false;
		}
		if (!camera1Person) {
			camera1pActive = false;
		}
		if (!cameraCinematic) {
			cameraCinematicActive = false;
		}
	}



	public void rotate(Vector2 moveValue){
		if (camera3pActive) {
			camera3Person.rotate(moveValue);
		}
	}
	
	public void endRotation(Vector2 moveValue){
		if (camera3pActive) {
			camera3Person.endRotation(moveValue);
			// Clearing the averaged deltas keeps the next drag from starting with this drag's
			// smoothing history.
			camera3Person.clearDeltaPositions();
		}
	}
	
	public void setLookHeight(float height){
		if (camera3Person != null) {
			Vector3 lookPointPosition = camera3Person.lookAtPoint.localPosition;
			// Only the local height changes; the look point's x and z keep their values.
			lookPointPosition.y = height;
			camera3Person.lookAtPoint.localPosition = lookPointPosition;
		}
	}

	public void setCamera3pDistance(float distance){
		if (camera3Person != null) {
			camera3Person.constantDistance = distance;
		}
	}


	public void toggleActiveCamera(bool is3personActive){

		// Both flags are cleared; the branch below sets the one of the view switched to (the
		// third-person one only with its camera, which rotate and getCameraRotation use).
		camera1pActive = false;
		camera3pActive = false;

		if (is3personActive) {
			if (camera3Person != null) {
				camera3Person.enabled = true;
				camera3Person.toggleActive(true);
				if(camera1Person != null){
					camera1Person.toggleActive(false);
					camera1Person.enabled = false;
				}
				camera3pActive = true;
			}
		} else {
			if (camera1Person != null) {
				camera1Person.enabled = true;
				camera1Person.toggleActive(true);
				if(camera3Person != null){
					camera3Person.toggleActive(false);
					camera3Person.enabled = false;
				}
			}
			// Set whether or not camera1Person exists.
			camera1pActive = true;
		}
	}

	public void toggleCinematic(bool isCinematicActive,bool correctposition){

		// Fallback pose source when the current view has no camera component.
		Transform cameraTransform = this.transform;
		if (isCinematicActive) {
			if (camera3pActive) {
				if (camera3Person != null) {
					camera3Person.toggleActive (false);
					cameraTransform = camera3Person.camTransform;					
				}
			} else {
				if (camera1Person != null) {
					cameraTransform = camera1Person.camTransform;
					camera1Person.toggleActive (false);
				}
			}
			if (cameraCinematic != null) {
				cameraCinematic.activate ();
			}
			if (correctposition && cameraCinematic != null) {
				cameraCinematic.positionCinematicCamera (cameraTransform.position, cameraTransform.rotation);
			}
			cameraCinematicActive = true;
		} else {
			// The view to restore is chosen by camera3pActive, which toggleCinematic itself never
			// changes.
			if (camera3pActive) {
				if (camera3Person != null) {
					camera3Person.toggleActive (true);
				}
			} else {
				if (camera1Person != null) {
					camera1Person.toggleActive (true);
				}
			}
			if (cameraCinematic != null) {
				cameraCinematic.desactivateAndEndFollow ();
			}
		}
	}

	public void setCinematicTarget(Transform target){
		if (cameraCinematic != null) {
			cameraCinematic.startFollow(target);
		}
	}

	public void setTarget(Transform tf, bool correctRotation = false){
		if (camera3Person != null) {
			camera3Person.rotateAroundTransform = tf;
			camera3Person.followingCameraPoint.target = tf;
			if(correctRotation){
				// Aligns the follow point with the target at once instead of keeping its previous
				// rotation.
				camera3Person.followingCameraPoint.transform.rotation = tf.rotation;
			}
		}
	}

	public Quaternion getCameraRotation(){
		if (camera3pActive) {
			return camera3Person.camTransform.rotation;
		}
		// First-person and cinematic views get identity here, not their camera's rotation.
		return Quaternion.identity;
	}

	public Transform getActiveCameraTransform(){
		if (camera3pActive) {
			return camera3Person.camTransform;
		}
		return this.transform;

	}

	public void correctCameraRotationAroundTarget(){
		// Requires camera3Person to be assigned; only the follow point and its target are checked.
		if (camera3Person.followingCameraPoint != null && camera3Person.followingCameraPoint.target != null) {
			camera3Person.followingCameraPoint.transform.rotation = camera3Person.followingCameraPoint.target.rotation;
		}
	}
}
