/*
 * Sends the owner's rigidbody position and rotation to the other clients whenever a player joins,
 * so a new player's copy starts in the right place. The initialized flag makes each copy apply
 * only the first such RPC it receives.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class NetworkInitRigidbody : Photon.PunBehaviour {

	private Rigidbody myRigidbody;
	private PhotonView photonView;

	private bool initialized = false;

	private void Awake()
	{
		myRigidbody = GetComponent<Rigidbody>();
		photonView = base.photonView;
	}

	private void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if (photonView.isMine)
		{
			Initialize(myRigidbody.position, myRigidbody.rotation);
		}
	}

	public void Initialize(Vector3 position, Quaternion rotation)
	{
		photonView.RPC("initialize", PhotonTargets.Others, position, rotation);
	}

	[PunRPC]
	private void initialize(Vector3 position, Quaternion rotation)
	{
		if (initialized) return;
		myRigidbody.position = position;
		myRigidbody.rotation = rotation;
		initialized = true;
	}
}
