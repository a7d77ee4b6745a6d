/*
 * Holds a ladder's endpoints and the unit climb direction from startPoint to endPoint. It can
 * switch its own collider off for a set time and turns it back on through a named Invoke.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	
	public Transform startPoint;
	public Transform endPoint;
	public Transform goToPoint;
	
	private Vector3 climbDirection;
	public bool correctRotation = true;
	
	private void Awake() {
		climbDirection = Vector3.Normalize(endPoint.position - startPoint.position);
	}
	
	public Vector3 ClimbDirection {
		get {
			return climbDirection;
		}
		set {
			climbDirection = value;
		}
	}
	
	public void desactivate(float timeToReactivate) {
		collider.enabled = false;
		Invoke("reactivate", timeToReactivate);
	}
	
	public void reactivate() {
		collider.enabled = true;
	}
}
