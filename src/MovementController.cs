/*
 * Routes player input to the walking, camera and attack controllers, gating each request on
 * GameState (cinematic, pause, attached to a parent switcher) and on the shared MoveState mode and
 * permissions. setPlayerObject wires a character in: it hands the object to the sub-controllers,
 * the boost controller and each active NPC_AI, applies its CharacterStats, and points its
 * CollisionHandler back here. While a SwitchPlayersParent holds the player, most inputs first ask
 * it to detach. A boost scales the character's walk stats in place and undoes them after the boost
 * duration or on destroy.
 */
using UnityEngine;

public class MovementController : MonoBehaviour {
	
	public WalkingController walkController;
	public CameraController camController;
	public AttackController attackController;
	
	public GameObject playerObject;
	private CharacterStats charStats;
	private bool boostActive;
	
	/// <summary>
	/// Only a character assigned in the inspector is wired here; any other character needs
	/// setPlayerObject called on it.
	/// </summary>
	private void Start() {
		if (playerObject != null) {
			setPlayerObject(playerObject);
		}
	}

	#region initializaton
	public void setPlayerObject(GameObject go) {
		playerObject = go;
		charStats = go.GetComponent<CharacterStats>();
		
		walkController.setPlayerObject(playerObject);
		if (attackController != null) {
            attackController.setPlayerObject(playerObject);
        }
		BoostController.Instance.setPlayerObject(playerObject);
		foreach (NPC_AI npc in FindObjectsOfType<NPC_AI>()) {
			npc.chaseObject(playerObject.transform);
		}
		
		walkController.setWalkingStats(charStats.walkStats);
		
		camController.setTarget(charStats.followTransform, true);
		camController.setLookHeight(charStats.lookatHeight);
		// A cameraDistance of 0 leaves the camera controller's own distance in place.
		if (charStats.cameraDistance != 0) {
			camController.setCamera3pDistance(charStats.cameraDistance);
		}

		AnimationManager animManager = playerObject.GetComponent<AnimationManager>();
		
		CollisionHandler collHandler = playerObject.GetComponent<CollisionHandler>();
		if (collHandler != null) {
			// Overrides the CollisionHandler's own FindObjectOfType lookup, so its collision
			// callbacks reach this controller.
			collHandler.moveController = this;
		}
		
		if (animManager != null) {
			animManager.InitializeScale(playerObject.transform.localScale.z);
		}
    }
	#endregion
	
	#region Movement
	public void tryToMove(Vector2 moveValue) {
		
		if (GameState.Instance.cinematicAcive || playerObject == null) {
			return;
		}
		
		// While the player is attached, movement input only asks the switcher to detach and is
		// then consumed. This holds even when the detach is refused before minTimeToLeave.
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
            MoveState.Instance.parentSwitcher.disableSwitcher();
			return;
        }
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (MoveState.Instance.CanWalk && walkController != null) {
				if (!walkController.controlWhenMidAir && MoveState.Instance.isFlying) {
					// Without mid-air control, input while airborne moves nothing. It ends the
					// jump only once the window has passed since the last non-ground contact: a
					// contact at 2.0 with a 0.5 window ends it after 2.5.
					if (Time.time > walkController.maxJumpTimeAfterCollision + MoveState.Instance.lastJumpCollisionTime) {
						walkController.jumpEnd();
					}
				}
				else {
					MoveState.Instance.IsMoving = true;
					walkController.move(moveValue, camController.getCameraRotation());
				}
			}
		}
		else if (MoveState.Instance.currentMoveState == MoveState.moveState.Climb) {
			if (MoveState.Instance.CanWalk && walkController != null) {
				walkController.climb(moveValue);
			}
		}
	}

	public void tryToJump() {
		
		if (GameState.Instance.cinematicAcive || playerObject == null) {
			return;
		}
		
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
			StaticHelpers.Log("movementController jump calls parent switcher");
            // The jump goes through only if the switcher accepted the detach, so pressing before
            // minTimeToLeave does nothing.
            if (MoveState.Instance.parentSwitcher.disableSwitcher() && MoveState.Instance.currentMoveState == MoveState.moveState.Walk && MoveState.Instance.CanJump && walkController != null) {
				walkController.jump();
			}
			return;
        }
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && MoveState.Instance.CanJump && walkController != null) {	
			StaticHelpers.Log("movementController jump calls walk controller");
			walkController.jump();
		}
	}
	
	public void tryToDoubleJump() {
		
		if (GameState.Instance.cinematicAcive || playerObject == null) {
			return;
		}
		
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
            if (MoveState.Instance.parentSwitcher.disableSwitcher() && MoveState.Instance.currentMoveState == MoveState.moveState.Walk && MoveState.Instance.CanJump && walkController != null) {
				walkController.jump();
			}
			return;
        }
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && MoveState.Instance.CanJump && walkController != null) {	
			StaticHelpers.Log("movementController DOUBLE jump calls walk controller");
			walkController.doubleJump();
		}
	}
	
	public void tryToCheckEndJump() {
		
		if (GameState.Instance.cinematicAcive) {
			return;
		}
		
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
            MoveState.Instance.parentSwitcher.disableSwitcher();
        }
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && walkController != null) {	
			if (MoveState.Instance.isFlying) {	
				walkController.checkJumpEnd();
			}
		}
	}
	
	public void tryToEndJump() {
		
		if (GameState.Instance.cinematicAcive) {
			return;
		}
		
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
            MoveState.Instance.parentSwitcher.disableSwitcher();
        }
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && walkController != null) {	
			if (MoveState.Instance.isFlying) {	
				walkController.jumpEnd();
            }
		}
	}
	
	public void endMove(Vector2 moveValue) {
		
		if (GameState.Instance.cinematicAcive) {
			return;
		}
		
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
            MoveState.Instance.parentSwitcher.disableSwitcher();
        }
		
		if (MoveState.Instance.isMoving && MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			// IsMoving must be cleared after this call, because tryToMove sets it true again on
			// the Walk path.
			tryToMove(moveValue);
			MoveState.Instance.IsMoving = false;
		}
		else if (MoveState.Instance.currentMoveState == MoveState.moveState.Climb) {
			// A zero climb input halts the character on the ladder.
			walkController.climb(Vector2.zero);
		}
	}

	public void rotateCamera(Vector2 moveValue) {
		if (MoveState.Instance.canRotate && !GameState.Instance.pausedGame) {
			MoveState.Instance.IsRotating = true;
			camController.rotate(moveValue);
		}
	}
	
	/// <summary>
	/// IsRotating is cleared after the final delta, so the camera's LateUpdate drift resumes only
	/// once rotation has ended.
	/// </summary>
	public void endCameraRotation(Vector2 moveValue) {
		camController.endRotation(moveValue);
		MoveState.Instance.IsRotating = false;
	}
		
	public void tryStartClimb(Ladder ladder) {
		
		if (GameState.Instance.cinematicAcive) {
			return;
		}
		
		if (GameState.Instance.parentSwitched && MoveState.Instance.parentSwitcher != null) {
            return;
        }
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && walkController != null) {
			if (charStats.walkStats.data.canClimb) {
				// The mode changes before startClimb, so from here on move input is routed to
				// climb instead of walk.
				MoveState.Instance.currentMoveState = MoveState.moveState.Climb;
				walkController.startClimb(ladder);
			}
		}
	}
	#endregion
	
	#region Attack
	public void attack() {
		
		if (GameState.Instance.cinematicAcive || playerObject == null) {
			return;
		}
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (attackController != null) {
				attackController.attack();
			}
		}
	}
	#endregion
	
	#region Boost

	public void tryStartBoost() {
		
		if (BoostController.Instance.isBoostAvailable()) {
			applyBoostMovementStats();
			BoostController.Instance.startBoost();
			// The removal is scheduled by method name to run BOOST_DURATION seconds later.
			Invoke("removeBoostMovementStats", charStats.boostStats.stats.BOOST_DURATION);
		}
		
		
	}
	
	public void applyBoostMovementStats () {
		// The flag keeps a second boost from stacking. With RUN_SPEED 5 and SPEED_MULTIPLIER 2 the
		// speed becomes 10 once, and removal divides it back to 5.
		if (!boostActive) {
			boostActive = true;
			charStats.walkStats.data.RUN_SPEED *= charStats.boostStats.stats.SPEED_MULTIPLIER;
			charStats.walkStats.data.WALK_SPEED *= charStats.boostStats.stats.SPEED_MULTIPLIER;
			charStats.walkStats.data.JUMP_SPEED *= charStats.boostStats.stats.JUMP_MULTIPLIER;
		}
	}
	
	public void removeBoostMovementStats() {
		if (boostActive) {
			Debug.Log("removing");
			charStats.walkStats.data.RUN_SPEED /= charStats.boostStats.stats.SPEED_MULTIPLIER;
			charStats.walkStats.data.WALK_SPEED /= charStats.boostStats.stats.SPEED_MULTIPLIER;
			charStats.walkStats.data.JUMP_SPEED /= charStats.boostStats.stats.JUMP_MULTIPLIER;
			boostActive = false;
		}
	}

	// The stats object is the character's own and outlives the level, so a boost still running is undone here.
	void OnDestroy() {
		removeBoostMovementStats();
	}
	#endregion
}
