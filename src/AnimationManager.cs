using UnityEngine;

/// <summary>
/// Plays the character's WalkAnimations clips on the legacy Animation component; found lazily, so
/// subclasses with their own Awake and Update still work.
/// </summary>
public class AnimationManager : MonoBehaviour {

	public WalkAnimations walkAnimations;
	public float climbDefaultTime = 0.3f;

	protected bool isMovementAnimation;
	protected float maxVelocity;

	private float animationScale = 1;
	private bool inIdle2;
	private bool inJump;
	private string flyClip;
	private bool attacking;
	private int attackIndex;

	private WalkAnimations anims {
		get {
			if (walkAnimations == null) {
				walkAnimations = GetComponent<WalkAnimations>();
			}
			return walkAnimations;
		}
	}

	public virtual void InitializeScale(float scale) {
		if (anims.shouldAdjustAnimationsForScale) {
			adjustAnimationsForScale(scale);
		}
		playIdleAnimation();
	}

	/// <summary>
	/// A bigger character covers more ground per step, so speed-matched clips play slower by its scale.
	/// </summary>
	public virtual void adjustAnimationsForScale(float scale) {
		animationScale = scale;
	}

	public virtual void playWalkAnimation(float speed, float maxSpeed) {
		playMovement(anims.walk, anims.walkBaseSpeed, speed, maxSpeed);
	}

	public virtual void playRunAnimation(float speed, float maxSpeed) {
		playMovement(anims.run, anims.runBaseSpeed, speed, maxSpeed);
	}

	/// <summary>
	/// Zero speed idles; with isWalkDivided the clip whose speed range holds the speed is used.
	/// </summary>
	private void playMovement(string clip, float baseSpeed, float speed, float maxSpeed) {
		if (attacking) {
			return;
		}
		if (speed <= 0) {
			playIdleAnimation();
			return;
		}
		speed = Mathf.Min(speed, maxSpeed);
		if (anims.isWalkDivided && anims.movementAnimations != null) {
			foreach (MovementAnimationSerialized m in anims.movementAnimations) {
				if (speed >= m.characterSpeedMinimum && speed <= m.characterSpeedMaximum) {
					clip = m.animationName;
					baseSpeed = m.baseAnimationSpeed;
					break;
				}
			}
		}
		stopIdle();
		play(clip, speed / (baseSpeed * animationScale), true);
	}

	public virtual void playJumpAnimation() {
		stopIdle();
		flyClip = inJump && isAnimationKeyOk(anims.jumpFly2) ? anims.jumpFly2 : anims.jumpFly;
		if (inJump && isAnimationKeyOk(anims.doubleJump)) {
			play(anims.doubleJump, 1, true);
			Invoke("playJumpFlyingAnimation", animation[anims.doubleJump].length);
		}
		else if (anims.isJumpDivided && isAnimationKeyOk(anims.jumpStart)) {
			play(anims.jumpStart, 1, true);
			Invoke("playJumpFlyingAnimation", animation[anims.jumpStart].length);
		}
		else {
			play(anims.jump, 1, true);
		}
		inJump = true;
	}

	public virtual void playJumpFlyingAnimation() {
		if (inJump) {
			play(flyClip, 1, true);
		}
	}

	public virtual void playJumpEndAnimation() {
		inJump = false;
		CancelInvoke("playJumpFlyingAnimation");
		if (anims.isJumpDivided && isAnimationKeyOk(anims.jumpLand)) {
			play(anims.jumpLand, 1, true);
			Invoke("playIdleAnimation", animation[anims.jumpLand].length);
		}
		else {
			playIdleAnimation();
		}
	}

	public virtual void playSimpleIdleAnimation() {
		stopIdle();
		inIdle2 = false;
		play(anims.idle, 1, true);
	}

	/// <summary>
	/// Idle, then after a random time either the change to the second idle or a random idle.
	/// </summary>
	public virtual void playIdleAnimation() {
		if (attacking) {
			return;
		}
		playSimpleIdleAnimation();
		if (anims.isIdleDivided && anims.isIdleChangedAfterRandomTime) {
			Invoke("playIdleChange", Random.Range(anims.idleChangeMinTimeRange, anims.idleChangeMaxTimeRange));
		}
		else if (anims.isIdleWithRandom) {
			Invoke("playRandomIdle", Random.Range(anims.idleMinTimeRange, anims.idleMaxTimeRange));
		}
	}

	public virtual void playIdleChange() {
		if (isAnimationKeyOk(anims.idle1To2)) {
			play(anims.idle1To2, 1, true);
			Invoke("playIdle2", animation[anims.idle1To2].length);
		}
		else {
			playIdle2();
		}
	}

	public virtual void playIdle2() {
		inIdle2 = true;
		play(anims.idle2, 1, true);
		if (anims.isIdle2WithRandom) {
			Invoke("playRandomIdle", Random.Range(anims.idleMinTimeRange, anims.idleMaxTimeRange));
		}
	}

	public virtual void playRandomIdle() {
		System.Collections.Generic.List<string> list = inIdle2 ? anims.randomIdles2 : anims.randomIdles1;
		if (list == null || list.Count == 0) {
			return;
		}
		string clip = list[Random.Range(0, list.Count)];
		if (isAnimationKeyOk(clip)) {
			play(clip, 1, true);
			Invoke("endRandomIdle", animation[clip].length);
		}
	}

	public virtual void endRandomIdle() {
		if (inIdle2) {
			playIdle2();
		}
		else {
			playIdleAnimation();
		}
	}

	public virtual bool isAnimationKeyOk(string animationName) {
		return !string.IsNullOrEmpty(animationName) && animation != null && animation[animationName] != null;
	}

	/// <summary>
	/// Returns how long the climb start lasts: the clip's length, or defaultTime without one.
	/// </summary>
	public virtual float playClimbStartAnimation(float defaultTime) {
		stopIdle();
		if (anims.isClimbDivided && isAnimationKeyOk(anims.climbStart)) {
			play(anims.climbStart, 1, true);
			return animation[anims.climbStart].length;
		}
		playClimbAnimation(0, true);
		return defaultTime;
	}

	public virtual void playClimbAnimation(float speed, bool crossFade) {
		play(anims.climbMiddle, speed / (anims.climbBaseSpeed * animationScale), crossFade);
	}

	public virtual float playClimbEndAnimation(float defaultTime) {
		if (anims.isClimbDivided && isAnimationKeyOk(anims.climbEnd)) {
			play(anims.climbEnd, 1, true);
			return animation[anims.climbEnd].length;
		}
		return defaultTime;
	}

	/// <summary>
	/// Picks the next attack clip in turn, or a random one with isAttackAnimRandom.
	/// </summary>
	public virtual void playAttackAnimation() {
		if (anims.attackAnimations == null || anims.attackAnimations.Count == 0) {
			return;
		}
		attackIndex = anims.isAttackAnimRandom ? Random.Range(0, anims.attackAnimations.Count) : (attackIndex + 1) % anims.attackAnimations.Count;
		playAttackAnimation(attackIndex);
	}

	public virtual void playAttackAnimation(int index) {
		actualPlayAttackAnimation(anims.attackAnimations[index]);
	}

	/// <summary>
	/// Movement and idle clips wait until the attack clip has played.
	/// </summary>
	public virtual void actualPlayAttackAnimation(string animName) {
		if (isAnimationKeyOk(animName)) {
			stopIdle();
			play(animName, 1, true);
			attacking = true;
			Invoke("endAttackAnimation", animation[animName].length);
		}
	}

	public virtual void endAttackAnimation() {
		attacking = false;
		playIdleAnimation();
	}

	/// <summary>
	/// From now on the walk clip follows the moving speed, up to maximumSpeed.
	/// </summary>
	public virtual void changeAnimationToMovement(float maximumSpeed) {
		isMovementAnimation = true;
		maxVelocity = maximumSpeed;
	}

	private void play(string clip, float speed, bool crossFade) {
		if (!isAnimationKeyOk(clip)) {
			return;
		}
		animation[clip].speed = speed;
		if (crossFade) {
			animation.CrossFade(clip);
		}
		else {
			animation.Play(clip);
		}
	}

	private void stopIdle() {
		CancelInvoke("playIdleAnimation");
		CancelInvoke("playIdleChange");
		CancelInvoke("playIdle2");
		CancelInvoke("playRandomIdle");
		CancelInvoke("endRandomIdle");
	}
}
