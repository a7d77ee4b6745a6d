using UnityEngine;

/// <summary>
/// Moves the player's rigidbody as MovementController asks: walk or run, jump and double jump,
/// ladder climbing. It also keeps MoveState.isFlying and the Climb state in step.
/// </summary>
public class WalkingController : MonoBehaviour {

	public bool controlWhenMidAir = true;
	public float maxJumpTimeAfterCollision = 1.5f;
	/// <summary>
	/// Stick strength (0 to 1) from which the character runs instead of walking.
	/// </summary>
	public float runThreshold = 0.6f;
	public float turnSpeed = 10f;
	/// <summary>
	/// Vertical speed below which checkJumpEnd takes an airborne character as resting on something.
	/// </summary>
	public float stuckVelocity = 0.1f;
	public float climbStartTime = 0.3f;
	public float climbEndTime = 0.3f;
	public float ladderReactivateTime = 1f;

	private Transform playerTransform;
	private Rigidbody playerRigidbody;
	private AnimationManager animManager;
	private WalkingStats stats;

	private bool doubleJumped;
	private Ladder ladder;
	private float climbAllowedTime;
	private bool leavingLadder;

	public void setPlayerObject(GameObject playerObject) {
		playerTransform = playerObject.transform;
		playerRigidbody = playerObject.rigidbody;
		animManager = playerObject.GetComponent<AnimationManager>();
	}

	public void setWalkingStats(WalkingStats walkingStats) {
		stats = walkingStats;
		if (animManager != null) {
			animManager.changeAnimationToMovement(stats.data.RUN_SPEED);
		}
	}

	/// <summary>
	/// Input is relative to the camera's facing on the ground plane; zero input stops the character.
	/// </summary>
	public void move(Vector2 moveValue, Quaternion cameraRotation) {
		Vector3 forward = cameraRotation * Vector3.forward;
		Vector3 right = cameraRotation * Vector3.right;
		forward.y = 0;
		right.y = 0;
		Vector3 direction = forward.normalized * moveValue.y + right.normalized * moveValue.x;
		float strength = Mathf.Min(moveValue.magnitude, 1);
		bool running = strength >= runThreshold;
		float speed = strength == 0 ? 0 : running ? stats.data.RUN_SPEED : stats.data.WALK_SPEED;
		if (speed > 0) {
			playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, Quaternion.LookRotation(direction), turnSpeed * Time.deltaTime);
		}
		Vector3 velocity = direction.normalized * speed;
		velocity.y = playerRigidbody.velocity.y;
		playerRigidbody.velocity = velocity;

		if (!MoveState.Instance.isFlying && animManager != null) {
			if (running) {
				animManager.playRunAnimation(speed, stats.data.RUN_SPEED);
			}
			else {
				animManager.playWalkAnimation(speed, stats.data.RUN_SPEED);
			}
		}
	}

	public void jump() {
		if (MoveState.Instance.isFlying) {
			return;
		}
		MoveState.Instance.isFlying = true;
		MoveState.Instance.lastJumpTime = Time.time;
		// Leaving the floor counts as the jump's first collision for maxJumpTimeAfterCollision.
		MoveState.Instance.lastJumpCollisionTime = Time.time;
		doubleJumped = false;
		takeOff();
	}

	/// <summary>
	/// One extra jump while airborne, if MoveState allows double jumps.
	/// </summary>
	public void doubleJump() {
		if (!MoveState.Instance.isFlying || doubleJumped || !MoveState.Instance.CanDoubleJump) {
			return;
		}
		doubleJumped = true;
		takeOff();
	}

	private void takeOff() {
		Vector3 velocity = playerRigidbody.velocity;
		velocity.y = stats.data.JUMP_SPEED;
		playerRigidbody.velocity = velocity;
		if (animManager != null) {
			animManager.playJumpAnimation();
		}
	}

	/// <summary>
	/// Called on contact with something that is not ground: barely moving vertically means the
	/// character rests on it, so the jump ends.
	/// </summary>
	public void checkJumpEnd() {
		if (Mathf.Abs(playerRigidbody.velocity.y) < stuckVelocity) {
			jumpEnd();
		}
	}

	public void jumpEnd() {
		MoveState.Instance.isFlying = false;
		doubleJumped = false;
		if (!MoveState.Instance.isMoving) {
			playerRigidbody.velocity = new Vector3(0, playerRigidbody.velocity.y, 0);
		}
		if (animManager != null) {
			animManager.playJumpEndAnimation();
		}
	}

	/// <summary>
	/// The character hangs on the ladder's start point without gravity until the climb start has played.
	/// </summary>
	public void startClimb(Ladder newLadder) {
		ladder = newLadder;
		leavingLadder = false;
		MoveState.Instance.isFlying = false;
		MoveState.Instance.isClimbing = true;
		playerRigidbody.useGravity = false;
		playerRigidbody.velocity = Vector3.zero;
		playerTransform.position = ladder.startPoint.position;
		if (ladder.correctRotation) {
			playerTransform.rotation = ladder.startPoint.rotation;
		}
		float startTime = animManager != null ? animManager.playClimbStartAnimation(climbStartTime) : climbStartTime;
		climbAllowedTime = Time.time + startTime;
	}

	/// <summary>
	/// Up and down input moves along the ladder at walking speed; past the end point the character
	/// gets off at goToPoint, below the start point it steps off where it is.
	/// </summary>
	public void climb(Vector2 moveValue) {
		if (ladder == null || leavingLadder || Time.time < climbAllowedTime) {
			return;
		}
		float progress = Vector3.Dot(playerTransform.position - ladder.startPoint.position, ladder.ClimbDirection);
		if (progress >= Vector3.Distance(ladder.startPoint.position, ladder.endPoint.position) && moveValue.y > 0) {
			leavingLadder = true;
			playerRigidbody.velocity = Vector3.zero;
			float endTime = animManager != null ? animManager.playClimbEndAnimation(climbEndTime) : climbEndTime;
			Invoke("leaveLadderAtTop", endTime);
			return;
		}
		if (progress <= 0 && moveValue.y < 0) {
			leaveLadder();
			return;
		}
		playerRigidbody.velocity = ladder.ClimbDirection * moveValue.y * stats.data.WALK_SPEED;
		if (animManager != null) {
			animManager.playClimbAnimation(Mathf.Abs(moveValue.y) * stats.data.WALK_SPEED, true);
		}
	}

	private void leaveLadderAtTop() {
		playerTransform.position = ladder.goToPoint.position;
		leaveLadder();
	}

	private void leaveLadder() {
		playerRigidbody.velocity = Vector3.zero;
		playerRigidbody.useGravity = true;
		ladder.desactivate(ladderReactivateTime);
		ladder = null;
		MoveState.Instance.isClimbing = false;
		MoveState.Instance.currentMoveState = MoveState.moveState.Walk;
		if (animManager != null) {
			animManager.playIdleAnimation();
		}
	}
}
