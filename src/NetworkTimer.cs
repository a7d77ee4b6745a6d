/*
 * Only the PhotonView owner starts, advances and stops the timer, and it sends
 * OnNetworkTimerComplete once elapsed time passes the duration; other peers receive the duration,
 * running flag and elapsed time and rebuild a matching start time.
 */
using UnityEngine;

[RequireComponent (typeof(PhotonView))]
public class NetworkTimer : MonoBehaviour
{
    PhotonView photonView;
    float elapsedTime = 0;
    float startTime = 0;
    float duration = 120.0f;
	
    bool running = false;

	public void StartTimer(float duration)
	{
		if (photonView.isMine) // only owners can set the time
		{
			this.duration = duration;
			elapsedTime = 0;
			startTime = Time.time;
			running = true;
		}
	}

	public void StopTimer()
	{
		if (photonView.isMine) // only owners can stop the timer
			running = false;
	}
	
	public float ElapsedTime { get { return elapsedTime; } }
	public float Duration { get { return duration; } }

    void Update()
    {
        if (running && photonView.isMine) // only owners can update the time
		{
            elapsedTime = Time.time - startTime;
			if (elapsedTime > duration) {
				// StopTimer clears running first, so the completion message is sent once per
				// start.
				StopTimer();
				elapsedTime = duration; // clamp to duration
				SendMessage("OnNetworkTimerComplete", SendMessageOptions.DontRequireReceiver);
			}
		}
    }

	void Awake()
	{
        photonView = GetComponent<PhotonView>();
        photonView.ObservedComponents.Add(this);
	}

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting) 
		{
			// The three values must be read back in this same order.
			stream.SendNext(duration);
			stream.SendNext(running);
            stream.SendNext(elapsedTime);
        } 
		else 
		{
			duration = (float)stream.ReceiveNext();
			running = (bool)stream.ReceiveNext();
			elapsedTime = (float)stream.ReceiveNext();
            
			// Back-computing the start keeps Time.time minus startTime equal to the received
			// value, e.g. elapsed 30 at local time 100 gives startTime 70.
			startTime = Time.time - elapsedTime;
        }
    }
}
