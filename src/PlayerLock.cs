using UnityEngine;

/// <summary>
/// Stops and frees the local cat's movement through the MoveState flags.
/// </summary>
public class PlayerLock : MonoBehaviour {

	public void Lock() {
		setMovement(false);
	}

	public void Unlock() {
		setMovement(true);
	}

	void setMovement(bool allowed) {
		MoveState.Instance.CanWalk = allowed;
		MoveState.Instance.CanJump = allowed;
	}
}
