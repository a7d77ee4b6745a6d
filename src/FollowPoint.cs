/*
 * Copies a target's world position and, optionally, its rotation onto this object each frame,
 * snapping rather than easing. The lateUpdate flag picks whether the copy runs in LateUpdate or in
 * Update, and exactly one of the two acts per frame.
 */
using UnityEngine;

public class FollowPoint : MonoBehaviour 
{
	public Transform target;
	
	Transform _transform;
	public bool shouldFollowRotation = false;
	public bool shouldFollow = true;
	
	public bool lateUpdate = true;
	
	// Use this for initialization
	void Start ()
	{
		_transform = GetComponent<Transform>();
	}
	
	void LateUpdate()
	{
		if(!lateUpdate)
			return;
		
		// An unset or destroyed target tests false, so nothing moves.
		if (target)
		{
			if(shouldFollow)
				transform.position = target.transform.position;
			if(shouldFollowRotation)
				transform.rotation = target.transform.rotation;
		}
	}
	
	void Update ()
	{
		if(lateUpdate)
			return;
		
		if (target)
		{
			if(shouldFollow)
				transform.position = target.transform.position;
			if(shouldFollowRotation)
				transform.rotation = target.transform.rotation;
		}
	}

	public void StartFollowing()
	{
		shouldFollow = true;
	}

	public void StopFollowing()
	{
		shouldFollow = false;
	}
	
	public void StartRotating()
	{
		shouldFollowRotation = true;
	}
	
	public void StopRotating()
	{
		shouldFollowRotation = false;
	}

	public void StartFollowingAll()
	{
		StartFollowing();
		StartRotating();
	}

	public void StopFollowingAll()
	{
		StopFollowing();
		StopRotating();
	}
}
