/*
 * Relays each animation and scale call of an AnimationManager to the other clients in the Photon
 * room. Every override follows one pattern: on the owning client it sends an RPC of the same name,
 * with the same arguments, to PhotonTargets.Others, then runs the base implementation locally.
 * Remote clients get the RPC as an ordinary call on their copy. There isMine is false, so the call
 * stops instead of echoing back. In this way only the owner chooses what plays, and the other
 * copies repeat it.
 */
using UnityEngine;

public class NetworkAnimationManager : AnimationManager {
	
	private PhotonView photonView;
	
	private void Awake ()
	{
		photonView = GetComponent<PhotonView>();
	}
	
	/// <summary>
	/// Scale calls travel like animations, so remote copies take on the owner's scale value.
	/// </summary>
	[PunRPC]
	public override void InitializeScale(float scale)
	{
		if(photonView.isMine){
			photonView.RPC("InitializeScale",PhotonTargets.Others,scale);
		}
		base.InitializeScale(scale);
	}
	
	[PunRPC]
	public override void adjustAnimationsForScale(float scale)
	{
		if(photonView.isMine){
			photonView.RPC("adjustAnimationsForScale",PhotonTargets.Others,scale);
		}
		base.adjustAnimationsForScale(scale);
	}
	
	/// <summary>
	/// speed and maxSpeed go out as given, so remote copies animate with the owner's values rather
	/// than their own measurements.
	/// </summary>
	[PunRPC]
	public override void playWalkAnimation(float speed , float maxSpeed)
	{
		if(photonView.isMine){
			photonView.RPC("playWalkAnimation",PhotonTargets.Others,speed,maxSpeed);
		}
		base.playWalkAnimation(speed , maxSpeed);
	}
	
	[PunRPC]
	public override void playJumpAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playJumpAnimation",PhotonTargets.Others);
		}
		base.playJumpAnimation();
	}

	[PunRPC]
	public override void playJumpEndAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playJumpEndAnimation",PhotonTargets.Others);
		}
		base.playJumpEndAnimation();
	}

	[PunRPC]
	public override void playJumpFlyingAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playJumpFlyingAnimation",PhotonTargets.Others);
		}
		base.playJumpFlyingAnimation();
	}

	[PunRPC]
	public override void playSimpleIdleAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playSimpleIdleAnimation",PhotonTargets.Others);
		}
		base.playSimpleIdleAnimation();
	}

	[PunRPC]
	public override void playIdleAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("playIdleAnimation",PhotonTargets.Others);
		}
		base.playIdleAnimation();
	}

	[PunRPC]
	public override void playIdleChange()
	{
		if(photonView.isMine){
			photonView.RPC("playIdleChange",PhotonTargets.Others);
		}
		base.playIdleChange();
	}

	[PunRPC]
	public override void playIdle2()
	{
		if(photonView.isMine){
			photonView.RPC("playIdle2",PhotonTargets.Others);
		}
		base.playIdle2();
	}

	[PunRPC]
	public override void playRandomIdle()
	{
		if(photonView.isMine){
			photonView.RPC("playRandomIdle",PhotonTargets.Others);
		}
		base.playRandomIdle();
	}
	
	[PunRPC]
	public override void endRandomIdle()
	{
		if(photonView.isMine){
			photonView.RPC("endRandomIdle",PhotonTargets.Others);
		}
		base.endRandomIdle();
	}
	
	
	[PunRPC]
	public override void playRunAnimation(float speed , float maxSpeed)
	{
		if(photonView.isMine){
			photonView.RPC("playRunAnimation",PhotonTargets.Others,speed,maxSpeed);
		}
		base.playRunAnimation(speed,maxSpeed);
	}
	
	
	/// <summary>
	/// The owner also sends this check to others, but the boolean each client returns stays on that
	/// client; nothing comes back over the network.
	/// </summary>
	[PunRPC]
	public override bool isAnimationKeyOk(string animationName)
	{
		if(photonView.isMine){
			photonView.RPC("isAnimationKeyOk",PhotonTargets.Others,animationName);
		}
		return base.isAnimationKeyOk(animationName);
	}
	
	/// <summary>
	/// The returned float goes only to the local caller; remote copies run the base method with the
	/// same defaultTime.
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
	
	/// <summary>
	/// This overload and the index overload share one RPC name; the arguments sent with the call
	/// decide which one receivers run.
	/// </summary>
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
	/// The animation is sent by name, so receivers play exactly the clip the owner chose.
	/// </summary>
	[PunRPC]
	public override void actualPlayAttackAnimation(string animName)
	{
		if(photonView.isMine){
			photonView.RPC("actualPlayAttackAnimation",PhotonTargets.Others,animName);
		}
		base.actualPlayAttackAnimation(animName);
	}
	
	/// <summary>
	/// Sent so remote copies also leave the attack state when the owner does.
	/// </summary>
	[PunRPC]
	public override void endAttackAnimation()
	{
		if(photonView.isMine){
			photonView.RPC("endAttackAnimation",PhotonTargets.Others);
		}
		base.endAttackAnimation();
	}
}
