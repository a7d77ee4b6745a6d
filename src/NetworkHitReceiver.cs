using UnityEngine;


[RequireComponent(typeof(PhotonView))]
public class NetworkHitReceiver : Photon.PunBehaviour {

	private PhotonView photonView;

    private Rigidbody _rigidbody;
    public MovementController moveController;
    // Use this for initialization

    void Awake()
	{

        GameObject o = GameObject.Find("MovementController");
        if (o != null)
        {
            moveController = o.GetComponent<MovementController>();
        }

        _rigidbody = GetComponent<Rigidbody>();
		photonView = GetComponent<PhotonView>();
	}

    /// <summary>
    /// Targets Others only, so the sender's own copy never runs applyForce.
    /// </summary>
    public void ApplyForce(Vector3 force)
	{
		//Send via RPC right away
		photonView.RPC("applyForce", PhotonTargets.Others, force);
	}

	/// <summary>
	/// Runs on every client that receives the push, but only the owning copy reacts; a push
	/// arriving while not in Walk state is dropped, not queued.
	/// </summary>
	[PunRPC]
	void applyForce(Vector3 force)
	{
		//Only apply the force to us. The other player will get his own force when his copy
		//gets hit
		if (photonView.isMine == false)
			return;

        Debug.LogWarning("Force applied: " + force);

        // -- Check if can enable step -->
        if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk)
        {
            
            // Stop the current movement
            if (moveController != null)
            {
                moveController.endMove(Vector2.zero);
            }
            // Movement is locked here and only unlocked by reenableMovement, which is scheduled
            // only when a Rigidbody exists.
            MoveState.Instance.CanWalk = false;
            MoveState.Instance.isFlying = false;
            MoveState.Instance.currentMoveState = MoveState.moveState.None;

            // -- Apply Force -->
            if (_rigidbody != null)
            {
                Debug.LogWarning("Force applied: " + force);
                float tempMagnitude = force.magnitude;
                // Guarantees upward lift: y is raised to at least a quarter of the push's length.
                // Example: force (8,0,0) has magnitude 8, so y becomes 2 before doubling.
                if (force.y < (tempMagnitude / 4.0f))
                {
                    force.y = tempMagnitude / 4.0f;
                }
                
                _rigidbody.AddForce(force * 2.0f);
                PointController.GetInstance().playCatHitSoundGetHit();
                // Call reset in 0.75 seconds
                Invoke("reenableMovement", 0.75f);
            }
        }
	}

    // -- Function with delay to control the movement and enable it -->
    public void reenableMovement()
    {
        
        MoveState.Instance.CanWalk = true;
        MoveState.Instance.currentMoveState = MoveState.moveState.Walk;
    }
}
