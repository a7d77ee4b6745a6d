/*
 * A scene-wide singleton of movement flags that the controllers, camera and collision code read
 * and write. It holds what the player may do, the current movement mode, whether the player is
 * moving, rotating, grounded or airborne, the jump timestamps, and which parent switcher currently
 * holds the player.
 */
using UnityEngine;

public class MoveState : MonoBehaviour {
	
	#region Singleton
	private static MoveState instance;
	
	public static MoveState Instance {
		get {
			// The lookup is lazy. It reuses a GameObject named "MoveState", adding the component
			// if that object lacks one, or creates the object. The result is cached in the static
			// field.
			if(instance == null) {
				GameObject go = GameObject.Find("MoveState");
				if(go != null) {
					MoveState state = go.GetComponent<MoveState>();
					if(state != null) {
						instance = state;
					}
					else {
						instance = go.AddComponent<MoveState>();
					}
				}
				else {
					go = new GameObject("MoveState");
					instance = go.AddComponent<MoveState>();
				}
			}
			return instance;
		}
	}
	#endregion
	
	public enum moveState {
		None,
		Walk,
		Swim,
		Fly,
		Ragdoll,
		Climb
	}
	
	public bool canRotate;
	public bool canWalk;
	public bool canJump;
	public bool canDoubleJump;
	public bool canAttack;
	
	public moveState currentMoveState;
	
	public bool isMoving;
	public bool isRotating;
	
	/// <summary>
	/// This flag is read-only from outside and defaults to true, so the camera takes its
	/// sphere-cast path.
	/// </summary>
	private bool raycastsAllowed = true;
	
	private bool useShortCamera;
	public int minimumQualityForRaycasts;
	public bool isGrounded;
	public bool isFlying;
	
	public float lastJumpTime;
	public float lastJumpCollisionTime;
	
	public bool isClimbing;
	public bool isAttacking;
	
	public SwitchPlayersParent parentSwitcher;
	
	
	private void Awake() {
		isMoving = false;
		isRotating = false;
		isFlying = false;
	}

	public bool CanWalk {
		get {
			return canWalk;
		}
		set {
			canWalk = value;
		}
	}
	
	public bool CanJump {
		get {
			return canJump;
		}
		set {
			canJump = value;
		}
	}
	
	public bool CanDoubleJump {
		get {
			return canDoubleJump;
		}
		set {
			canDoubleJump = value;
		}
	}
	
	public bool IsMoving {
		get {
			return isMoving;
		}
		set {
			isMoving = value;
		}
	}
	
	public bool IsRotating {
		get {
			return isRotating;
		}
		set {
			isRotating = value;
		}
	}
	
	public bool RaycastsAllowed {
		get {
			return raycastsAllowed;
		}
	}
	
	public bool UseShortCamera {
		get {
			return useShortCamera;
		}
	}
	
	public bool IsGrounded {
		get {
			return isGrounded;
		}
		set {
			isGrounded = value;
		}
	}
	
}
