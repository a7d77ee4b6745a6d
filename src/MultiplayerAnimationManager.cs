/*
 * Mirrors a character's animation calls across the Photon network and, on remote copies, drives
 * the walk animation from observed movement. When this client owns the view, each overridden play
 * method first sends the same call as an RPC to the other clients and then runs the base behaviour
 * locally. On receivers isMine is false, so the call is not sent again. While a movement animation
 * is active, Update samples the transform's position every frame into a short, time-stamped
 * history. The speed across that history feeds playWalkAnimation on non-owned copies only, and
 * switching to movement empties the history first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerAnimationManager : AnimationManager {
	
	private Transform _transform;
	/// <summary>
	/// Upper bound on samples kept in movements; it is compared against Count, so 6.0 keeps at most
	/// six positions.
	/// </summary>
	public float maxMovementPositions = 6.0f;
	[System.Serializable]
	public class MovementInTime{
		public Vector3 position;
		public float time;
		public MovementInTime(Vector3 move , float t){
			position = move;
			time = t;
		}
	}
	public float currentVelocity;
	public List<MovementInTime> movements;
	private PhotonView photonView;
	
	// Use this for initialization
	private void Awake ()
	{
		movements = new List<MovementInTime>();
		photonView = GetComponent<PhotonView>();
		_transform = transform;
	}
	/// <summary>
	/// The string passed to photonView.RPC must match the method name; receivers run this same
	/// method with isMine false, so they only play the animation.
	/// </summary>
	[PunRPC]
	public override void playJumpAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playJumpAnimation",PhotonTargets.Others);
		}
		base.playJumpAnimation();
	}
	[PunRPC]
	public override void playIdleAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playIdleAnimation",PhotonTargets.Others);
		}
		base.playIdleAnimation();
	}
	
	/// <summary>
	/// The returned float reaches only the local caller; remote copies receive defaultTime and
	/// compute their own result.
	/// </summary>
	[PunRPC]
	public override float playClimbStartAnimation(float defaultTime)
	{
		if(photonView.isMine){
			photonView.RPC("playClimbStartAnimation",PhotonTargets.Others,defaultTime);
		}
		return base.playClimbStartAnimation(defaultTime);
	}
	
	[PunRPC]
	public override void playClimbAnimation(float speed,bool crossFade)
	{
		if(photonView.isMine){
			photonView.RPC("playClimbAnimation",PhotonTargets.Others,speed,crossFade);
		}
		base.playClimbAnimation(speed,crossFade);
	}
	
	[PunRPC]
	public override float playClimbEndAnimation(float defaultTime)
	{
		if(photonView.isMine){
			photonView.RPC("playClimbEndAnimation",PhotonTargets.Others,defaultTime);
		}
		return base.playClimbEndAnimation(defaultTime);
	}
	
	[PunRPC]
	public override void playAttackAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playAttackAnimation",PhotonTargets.Others);
		}
		base.playAttackAnimation();
	}
	[PunRPC]
	public override void playAttackAnimation(int index)
	{
		if(photonView.isMine){
			photonView.RPC("playAttackAnimation",PhotonTargets.Others,index);
		}
		base.playAttackAnimation(index);
	}
	
	/// <summary>
	/// Clearing before the switch keeps samples from the previous state out of the average speed.
	/// </summary>
	[PunRPC]
	public override void changeAnimationToMovement(float maximumSpeed){
		if(photonView.isMine){
			photonView.RPC("changeAnimationToMovement",PhotonTargets.Others,maximumSpeed);
		}
		clearMovementList();
		base.changeAnimationToMovement(maximumSpeed);
	}
	// Update is called once per frame
	void Update ()
	{
		if(isMovementAnimation)
		{
			Vector3 movement = _transform.position;
			float deltaTime = Time.deltaTime;
			if(deltaTime <= 0)deltaTime=1;
			addMovementToList(new MovementInTime(movement , Time.time));
			currentVelocity = getAverageVelocity();
			// The owner still samples and updates currentVelocity but does not animate from it;
			// only remote copies play the walk from the measured speed.
			if(photonView.isMine)return;
			playWalkAnimation(currentVelocity , maxVelocity);
		}
	}
	
	void clearMovementList(){
		if(movements == null){
			movements = new List<MovementInTime>();
		}
		if(movements.Count > 0)
			movements.RemoveRange(0,movements.Count);
	}
	
	/// <summary>
	/// Speed is the straight-line distance from the oldest to the newest sample divided by the time
	/// between them; e.g. (0,0,0) at t=1.0 and (3,0,4) at t=1.5 give 5 / 0.5 = 10. Fewer than two
	/// samples return 0.
	/// </summary>
	float getAverageVelocity(){
		if(movements == null || movements.Count < 2)return 0.0f;
		int count = movements.Count;
		return (movements[count-1].position - movements[0].position).magnitude / (movements[count-1].time - movements[0].time);
	}
	
	void addMovementToList(MovementInTime movement)
	{
		
		// Dropping the oldest sample makes the window slide; with a limit of 6, adding a seventh
		// sample evicts the first.
		if(movements.Count >= maxMovementPositions)
			movements.RemoveAt(0);
		movements.Add(movement);
	}
}
