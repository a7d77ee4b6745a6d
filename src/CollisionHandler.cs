/*
 * Tracks the character's contacts and feeds grounding and jump-end decisions to the movement
 * controller and to the shared MoveState. A contact on a ground-masked layer sets IsGrounded and
 * ends the jump directly. Any other contact stamps lastJumpCollisionTime and asks for a jump-end
 * check. Every contact is also logged with its start time, and a repeating timer asks again for a
 * jump-end check while flying once any logged contact has lasted longer than
 * stillCollisionMinTime. A trigger on a climb-masked layer that carries a Ladder starts climbing
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionHandler : MonoBehaviour {

	private CharacterStats charStats;
	public LayerMask groundMask = 0;	
	public LayerMask climbMask = 0;
	public MovementController moveController;
	
	/// <summary>
	/// Each contact enter adds one entry and the matching exit removes one, so a collider entered
	/// twice holds two entries.
	/// </summary>
	public List<CollisionTimes> collisionStayColliders;
	public float stillCollisionCheckTime = 0.1f;
	public float stillCollisionMinTime = 0.2f;
	
	
	private void Awake() {
		charStats = gameObject.GetComponent<CharacterStats>();
		
		collisionStayColliders = new List<CollisionTimes>();
		// The timer is started by method name, so renaming checkCollisions silently stops it. It
		// first fires after stillCollisionCheckTime and then repeats at that period.
		InvokeRepeating("checkCollisions", stillCollisionCheckTime, stillCollisionCheckTime);
		
		// This is a fallback lookup; MovementController.setPlayerObject later overwrites it with
		// itself.
		moveController = FindObjectOfType<MovementController>();
	}
	
	public CharacterStats CharStats {
		get {
			return charStats;
		}
	}
	
	private void OnCollisionEnter(Collision collision) {
		int objLayer = collision.collider.gameObject.layer;
		 if (((1 << objLayer) & groundMask.value) != 0) {
			MoveState.Instance.IsGrounded = true;
			if (moveController != null) {
				moveController.tryToEndJump();
			}
		}
		else {
			// This timestamp opens the window that tryToMove compares against
			// walkController.maxJumpTimeAfterCollision before ending a jump.
			MoveState.Instance.lastJumpCollisionTime = Time.time;
			moveController.tryToCheckEndJump();
		}
		addCollision(collision.collider);
	}
	
	private void OnTriggerEnter(Collider collider) {
		int objLayer = collider.gameObject.layer;
		 if (((1 << objLayer) & climbMask.value) != 0) {
			Ladder ladder = collider.gameObject.GetComponent<Ladder>();
			
			if (ladder != null) {
				moveController.tryStartClimb(ladder);
			}
		}
	}
	
	private void OnCollisionExit(Collision collision) {
		int objLayer = collision.gameObject.layer;
       	if (((1 << objLayer) & groundMask.value) != 0) {
			MoveState.Instance.IsGrounded = false;
		}
		
		removeCollision(collision.collider);
	}
	
	
	private void checkCollisions() {
		// With a 0.1 period and a 0.2 minimum, a contact logged at t = 1.0 first qualifies on the
		// tick after t = 1.2, because the comparison is strict.
		if (MoveState.Instance.isFlying && shouldCheckCollisions(stillCollisionMinTime)) {
			moveController.tryToCheckEndJump();
		}
	}
	
	private void addCollision(Collider col) {
		collisionStayColliders.Add(new CollisionTimes(Time.time, col));
	}
	
	private void removeCollision(Collider col) {
		int filledCount = collisionStayColliders.Count;
		if (filledCount > 0) {
			for (int i = 0; i < filledCount; i++) {
				if (collisionStayColliders[i].collider == col) {
					// Returning after the first match removes one entry per exit, which mirrors
					// the single entry added per enter.
					collisionStayColliders.RemoveAt(i);
					return;
				}
			}
		}
	}
	
	private bool shouldCheckCollisions(float mintime) {
		int filledCount = collisionStayColliders.Count;
		if (filledCount > 0) {
			for (int i = 0; i < filledCount; i++) {
				if (collisionStayColliders[i].checkIfQualifiesForCheck(mintime)) {
					return true;
				}
			}
		}
		
		return false;
	}
}

[System.Serializable]
public class CollisionTimes {
	public float time;
	public Collider collider;
	
	
	public CollisionTimes() {
		time = 0;
		collider = null;	
	}
	
	public CollisionTimes(float t, Collider col) {
		time = t;
		collider = col;
	}
	
	public bool checkIfQualifiesForCheck(float minTime){
		if (time+minTime < Time.time) {
			return true;
		}
		
		return false;
	}
	
}
