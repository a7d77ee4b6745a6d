/*
 * Carries the player on a moving parent. When a player-masked collider enters the trigger, the
 * player is snapped to parentTransform, moved to LayerToChange, frozen as kinematic and made to
 * follow the parent through a FollowPoint, and MoveState and GameState are marked as attached.
 * MovementController calls disableSwitcher on later input. Once minTimeToLeave has passed, that
 * call restores the layer and physics, stops the following, clears the attached flags and switches
 * this trigger off for reenableReEnterAfter seconds. A tip counter, capped at maxTipCount, is also
 * scheduled on entry.
 */
using UnityEngine;

public class SwitchPlayersParent : MonoBehaviour {
	
	public LayerMask playerMask;
	public Transform parentTransform;
	private Rigidbody playerRigidbody;
	private GameObject playerObject;
	private Transform playerTransform;
	public MovementController moveController;
	
	private FollowPoint follow;
	
	private float timeWhenCanDisable;
	
	private float timeWhenGetDownShowPossible;
	public int maxTipCount = 1;
	public float maxTipTime = 10;
	public float minTipTime = 3;
	
	public float minTimeToLeave = 0.3f;
	
	private int getDownShownCount = 0;
	
	public float reenableReEnterAfter = 2;
	
	
	public int LayerToChange;
	private int cachedLayer;
	
	
	private void OnTriggerEnter(Collider col) {
		int layer = col.gameObject.layer;
		if (((1 << layer) & playerMask.value) != 0) {
			
			if (moveController == null) {
				return;
			}
			// Drops any pending reenableCollider or tip invoke left from an earlier ride.
			CancelInvoke();
			
			StaticHelpers.Log("RoombaEnter");
			
			playerObject = col.gameObject;
			playerTransform = col.transform;
			
			playerRigidbody = col.rigidbody;
			// The original layer is kept so disableSwitcher can restore it.
			cachedLayer = playerObject.layer;
			playerObject.layer = LayerToChange;
			if (MoveState.Instance.isFlying) {
				moveController.tryToEndJump();
			}
			else {
				moveController.endMove(Vector2.zero);
			}
			
			playerTransform.position = parentTransform.position;
			if (follow == null) {
				// The FollowPoint is added on the first ride and reused on later ones.
				follow = playerObject.AddComponent<FollowPoint>();
				
				follow.target = parentTransform;
				follow.lateUpdate = false;
			}
			
			follow.shouldFollow = true;
			follow.shouldFollowRotation = true;
			
			MoveState.Instance.parentSwitcher = this;
			GameState.Instance.parentSwitched = true;
			
			MoveState.Instance.isGrounded = true;
			
			playerRigidbody.isKinematic = true;
			playerRigidbody.useGravity = false;
			playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			if (getDownShownCount < maxTipCount) {
				if (Time.time > timeWhenGetDownShowPossible) {
					Invoke("showGetDownPopup",minTipTime);
				}
				else {
					// The wait is clamped to the range minTipTime to maxTipTime. With the defaults
					// 3 and 10, 15 s left gives 10 and 1 s left gives 3.
					float waitTime = timeWhenGetDownShowPossible - Time.time;
					if (waitTime > maxTipTime) {
						waitTime = maxTipTime;
					}
					else if (waitTime < minTipTime) {
						waitTime = minTipTime;
					}
					Invoke("showGetDownPopup", waitTime);
				}
			}
			// disableSwitcher refuses until this time, which is 0.3 s after entry with the
			// default.
			timeWhenCanDisable = Time.time + minTimeToLeave;
		}
	}
	
	private void showGetDownPopup() {
		// Blocks the next tip for maxTipTime seconds.
		timeWhenGetDownShowPossible = Time.time + maxTipTime;
		getDownShownCount++;
	}
	
	private void OnTriggerExit(Collider col) {
			
		int layer = col.gameObject.layer;
		if (((1 << layer) & playerMask.value) != 0) {	
		}
	}
	
	private void reenableCollider() {
		collider.enabled = true;
	}
	
	public bool disableSwitcher() {
		
		if (moveController == null) {
				return false;
			}
		StaticHelpers.Log("RoombaExit");
		if (Time.time < timeWhenCanDisable) {	
			return false;
		}
		
		StaticHelpers.Log("RoombaExit CORRECT TIME");
		// The trigger stays off until reenableCollider runs, so the departing player does not
		// re-enter at once.
		collider.enabled = false;
		
		playerObject.layer = cachedLayer;
		
		if (playerRigidbody != null) {
			playerRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			playerRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			
			playerRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			
			playerRigidbody.useGravity = true;
			playerRigidbody.isKinematic = false;	
		}
		
		if (follow != null) {
			follow.shouldFollow = false;
			follow.shouldFollowRotation = false;
		}
		
		if (playerTransform != null) {
			playerTransform.parent = null;
		}
		playerTransform = null;
		playerRigidbody = null;
		
		// Runs before reenableCollider is scheduled, so it cancels only a tip still pending.
		CancelInvoke();
		
		MoveState.Instance.parentSwitcher = null;
		GameState.Instance.parentSwitched = false;
		
		
		Invoke("reenableCollider", reenableReEnterAfter );
		
		return true;
	}
}
