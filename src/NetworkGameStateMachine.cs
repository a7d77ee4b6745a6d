/*
 * Keeps a game state value in step across peers through Photon: the writing side sends the state's
 * name as a string, and receivers parse it and assign it through CurrentState, so
 * OnGameStateChanged fires wherever the value really changes.
 */
using UnityEngine;

[RequireComponent (typeof(PhotonView))]
public class NetworkGameStateMachine : MonoBehaviour 
{
	PhotonView photonView;
	NetworkGameState currentState;

	void Awake()
	{
		photonView = GetComponent<PhotonView>();
		// Adding itself to the observed components is what gets OnPhotonSerializeView called.
		photonView.ObservedComponents.Add(this);
	}
	
	public NetworkGameState CurrentState
	{
		get { return currentState; }
		set 
		{ 
			// Equal values are ignored, so repeated identical updates raise no message.
			if (currentState != value) 
			{
				NetworkGameStateTransition t = new NetworkGameStateTransition();
				t.PreviousState = currentState;
				t.CurrentState = value;
				currentState = value;
				SendMessage("OnGameStateChanged", t, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting) 
		{
			stream.SendNext(currentState.ToString());
        } 
		else 
		{
			// Enum.Parse throws if the received name is not a NetworkGameState member.
			CurrentState = (NetworkGameState)System.Enum.Parse(typeof(NetworkGameState), (string)stream.ReceiveNext());
        }
    }
}
