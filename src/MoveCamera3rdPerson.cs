/*
 * Orbits a third-person camera around a pivot, the camera's parent transform. Input deltas passed
 * to rotate turn it, and while the player is not rotating a per-frame drift pulls it back toward
 * the heading of rotateAroundTransform. rotationX holds the pivot's yaw and rotationY its pitch.
 * Each update writes both angles to the pivot. snapUpdateCamera then places the camera behind the
 * pivot and pulls it in front of any obstacle on mask between lookAtPoint and that spot. Whether
 * the drift acts on each axis depends on whether the player is moving or standing still.
 */
using UnityEngine;

public class MoveCamera3rdPerson : MoveCamera {
	
	public Transform rotateAroundTransform;
	private Transform rotatingCentralPoint;
	public Transform lookAtPoint;
	public LayerMask mask;
	private RaycastHit hit;
	
	public bool slowComebackStaticX;
	public bool slowComebackStaticY;
	
	public FollowPoint followingCameraPoint;
	
	public float damping = 1;
	public float followDamping = 8;
	public float closeAngleFollowDamping = 8;
	public float cameraDimensions = 0.5f;
	public float shortDistance = 0.7f;
	public float constantDistance = 2.25f;
	
	public bool slowComebackMovingX = true;
	public bool slowComebackMovingY = true;
	

	void Start () {
		base.Start(); 
		rotatingCentralPoint = camTransform.parent;
					
		// Yaw comes from the Euler y angle and pitch from Euler x, so the X and Y names follow
		// screen axes, not Euler axes.
		startRotationX = rotatingCentralPoint.localRotation.eulerAngles.y;
		startRotationY = rotatingCentralPoint.localRotation.eulerAngles.x;
		
		rotationX = startRotationX;
		rotationY = startRotationY;
		
		prevRotationX = rotationX;
		prevRotationY = rotationY;
		
		targetRotationX = rotationX;
		targetRotationY = rotationY;
		// Runs the whole update chain once with no input, so the camera is placed for the starting
		// angles.
		rotate(Vector2.zero);
		
	}
	
	void LateUpdate() {
		if (!MoveState.Instance.IsRotating) {
			slowComeback();
		}
	}
	
	public void rotate(Vector2 deltaPosition) {
		prevRotationX = rotationX;
		prevRotationY = rotationY;
		if (shouldSmoothRotation) {
			makeAverageDeltaPosition(deltaPosition);
		}
		else {
			avgDeltaPosition = deltaPosition;
		}

		rotationX += avgDeltaPosition.x * sensitivityX;
		// A positive vertical delta lowers the pitch angle, because it is subtracted.
		rotationY -= avgDeltaPosition.y * sensitivityY;
		correctRotationBoundaries();
		updateCentralPointRotation();
		snapUpdateCamera();
		keepRotationReadable();
	}
	
	public void updateCentralPointRotation() {
		rotatingCentralPoint.rotation = Quaternion.Euler(rotationY, rotationX, 0);
	}
	
	public void endRotation(Vector2 deltaPosition) {
		if (shouldProcessLastMove) {
			rotate(deltaPosition);
		}
	}
	
	public void snapUpdateCamera() {
		
		// Desired position is constantDistance (shortDistance with the short camera) straight behind
		// the pivot along its forward axis.
		Vector3 finalCamPos = rotatingCentralPoint.position - rotatingCentralPoint.forward * constantDistance;
		if (MoveState.Instance.UseShortCamera) {
			finalCamPos = rotatingCentralPoint.position - rotatingCentralPoint.forward * shortDistance;
		}
		Vector3 goDir = (finalCamPos - lookAtPoint.position).normalized;
		
		if (MoveState.Instance.RaycastsAllowed) {
			// The sphere cast of radius cameraDimensions keeps the whole camera volume clear. On a
			// hit, the camera sits that radius off the surface along its normal.
			if (Physics.SphereCast(lookAtPoint.position, cameraDimensions, goDir, out hit, constantDistance, mask)) {		
				finalCamPos = hit.point + hit.normal * (cameraDimensions);
            }
		}
		else {
			if (Physics.Raycast(lookAtPoint.position + goDir * cameraDimensions, goDir, out hit, constantDistance, mask)) {		
				
				// This compares squared lengths. With cameraDimensions 0.5 the limit is 1.25,
				// about 1.12 units from lookAtPoint. A farther hit backs the camera off by
				// cameraDimensions along the ray, while a nearer hit puts it on the hit point
				// itself.
				if ((hit.point - lookAtPoint.position).sqrMagnitude > 5 * cameraDimensions * cameraDimensions) {
					finalCamPos = hit.point - goDir * cameraDimensions;
				}
				else {
					finalCamPos = hit.point;
				}
            }
		}
		
		
		camTransform.position = finalCamPos;
		camTransform.LookAt(lookAtPoint);
	}
	
	public void slowComeback() {
		prevRotationX = rotatingCentralPoint.rotation.eulerAngles.y;
		prevRotationY = rotatingCentralPoint.rotation.eulerAngles.x;
		// The yaw target is the followed transform's heading. The pitch target starts as the
		// current pitch and only changes when the Y drift is on, where it becomes startRotationY.
		targetRotationX = rotateAroundTransform.eulerAngles.y;
		targetRotationY = prevRotationY;
                
        float currDamping = damping;
		
		bool moveX = false;
		bool moveY = false;
		
		if (MoveState.Instance.IsRotating) {
			currDamping = 0;
		}
		else if (MoveState.Instance.IsMoving) {
			currDamping = followDamping;
			if (slowComebackMovingX) {	
				if (rotationX != targetRotationX) {
					moveX = true;
				}
			}
			if (slowComebackMovingY) {
				if (rotationY != targetRotationY) {
					moveY = true;
				}
			}
		}
		else {
			if (slowComebackStaticX) {	
				if (rotationX != targetRotationX) {
					moveX = true;
				}
			}
			if (slowComebackStaticY) {
				if (rotationY != targetRotationY) {
					moveY = true;
				}
			}
		}
		
		
		if (moveX) {
			float speedMultiplier = 1;
			
			if (Mathf.Abs(targetRotationX - prevRotationX) < 30 && currDamping == 0) {
				currDamping = closeAngleFollowDamping;
			}
			
			// LerpAngle takes the short way across the 0/360 wrap. A factor of deltaTime times
			// damping gives a frame-rate-scaled approach that slows near the target.
			rotationX = Mathf.LerpAngle(prevRotationX, targetRotationX, Time.deltaTime * currDamping * speedMultiplier);
		}
		else {
			rotationX = prevRotationX;
		}
		
		if (moveY) {
			targetRotationY = startRotationY;
			float speedMultiplier = 1;
			
			if (Mathf.Abs(targetRotationY - prevRotationY) < 8) {
				// Close to the target the step is scaled up: a 4 degree gap gives 8/4 = 2, so the
				// last few degrees close faster instead of trailing off.
				speedMultiplier = Mathf.Abs(8/(targetRotationY - prevRotationY));
			}
			
			rotationY = Mathf.LerpAngle(prevRotationY, targetRotationY, Time.deltaTime * currDamping * speedMultiplier);
		}
		else {
			rotationY = prevRotationY;
		}
		
		updateCentralPointRotation();
		snapUpdateCamera();
		
		prevRotationX = rotationX;
		prevRotationY = rotationY;
	}
}
