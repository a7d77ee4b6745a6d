using UnityEngine;

/// <summary>
/// Drives one character's attacks; setPlayerObject must run first, since attack and hit code read
/// stats and playerAnimation without null checks.
/// </summary>
public class AttackController : MonoBehaviour {

	private const int POINTS_FOR_HIT = 10;

	public bool attackAutomatic = false; // if enabled, attack will be automated
	public bool attackOnCollision = false;	
	public bool rayDistanceToAutoAttack = false; // if enabled, the enemy is on range to attack     
	public float forceToVolumeFactor = 150; // to have minimum sound value.
	private AttackStats stats;
	public LayerMask layersToHit;
	private AnimationManager playerAnimation;
	private float lastAttack; // for using attackTimeBetweenAttacks
	private float lastSound;
	RaycastHit hit;	
	public int otherPlayerLayer = 29;
	private int playerLayer = 0;

	public void attack(){ // execute attack
		// Rate limit: with timeBetweenAttacks 0.5 and last attack at 10.0, calls before 10.5 do
		// nothing, including no animation or sound.
		if (lastAttack + stats.stats.timeBetweenAttacks > Time.time) { // if time not passed, return
			return;
		}
		lastAttack = Time.time; // save last attack time
		playerAnimation.playAttackAnimation (); // play animation
		if (stats.stats.playAttackSound && stats.stats.soundOnAttack != null) {
			// Sound has its own spacing, so a permitted attack can still be silent; lastSound
			// records when the sound was scheduled, not when it plays.
			if(lastSound+stats.stats.minTimeBetweenSounds < Time.time){
				if(stats.stats.attackSoundDelay > 0){
					Invoke("playAttackSound",stats.stats.attackSoundDelay);
				}else{
					playAttackSound();
				}
				lastSound = Time.time;
			}
		}
		// Only Hand attacks resolve a hit here; Bullet and LimitedRay just play animation and
		// sound.
		if (stats.stats.type == AttackStats.AttackType.Hand) { // if is hand, proceed attack
			handHit ();
		}
	}

	public void handHit(){ // hand attack
		Vector3 targetDirection = stats.transform_.forward;
		PointController.GetInstance().playCatHitSoundWhoosh(); // play sound
		if (Physics.SphereCast (stats.transform_.position, stats.stats.attackSphereRadius, targetDirection, out hit, stats.stats.range, layersToHit)) { 
			// Pushes straight into the struck surface rather than along the character's facing.
			targetDirection = -hit.normal; // get angle to hit
			if (hit.rigidbody != null) { // if target has rigidbody, proceed attack
				proceedAttackOnObject(hit.rigidbody.gameObject, targetDirection);
			}
		}
	}

	public void proceedAttackOnObject(GameObject obj, Vector3 hitDirection){
		Debug.Log("proceed Attack on layer : " + obj.layer);
		// Another player is pushed through its NetworkHitReceiver and scores points; it returns
		// early, so no upward lift or custom collision applies.
		if (obj.layer == otherPlayerLayer) { // is a cat
			Debug.Log ("HIT OTHER PLAYER");
			obj.GetComponent<NetworkHitReceiver>().ApplyForce(hitDirection * stats.stats.force);
			PointController.GetInstance().playCatHitSoundPunch();

			NetworkPlayer.MyInstance.Score += POINTS_FOR_HIT;
			PointController.GetInstance().addPoints("HIT", POINTS_FOR_HIT, Color.green);

			return;
		}
		Rigidbody rigidBody = obj.rigidbody;
		// Keeps a minimum upward component so struck objects lift instead of sliding along the
		// ground.
		if (hitDirection.y < 0.1f) { // to impulse on up.
			hitDirection.y = 0.1f;
		}
		float volume = stats.stats.force / forceToVolumeFactor; // to have minimum sound value
		if (rigidBody != null) {
			addForceToTarget (rigidBody, hitDirection, stats.stats.force);
		
			NetworkPoints np = obj.GetComponent<NetworkPoints>();
			if (np != null) {
				np.ProcessHit(PhotonNetwork.player.ID);
			}
		}
		volume *= Random.Range (1.01f, 3f);
		
		
		
		// for custom collision behaviour	
		CustomCollision cc = rigidBody.gameObject.GetComponent<CustomCollision> ();
		if (cc != null) {
			cc.processCustomCollision();		
		}
	}

	/// <summary>
	/// The force parameter is ignored; stats force is scaled by mass. Mass 0.1 gives 0.1x, 0.25 to
	/// 1 gives 1x, 5 gives 5x, above 10 is capped at 10x.
	/// </summary>
	private void addForceToTarget(Rigidbody tmpRigidbody, Vector3 hitDirection, float force){
		float forceToAdd = stats.stats.force;
		if (tmpRigidbody.mass < 0.25) {
			forceToAdd *= tmpRigidbody.mass;
		}else if (tmpRigidbody.mass > 10) {
			forceToAdd *= 10;
		}else if (tmpRigidbody.mass > 1) {
			forceToAdd *= tmpRigidbody.mass;
		}

		tmpRigidbody.AddForce(hitDirection * forceToAdd);// add force
	}

	public void playAttackSound(){
		CharacterSounds.playCustomSound (stats.stats.soundOnAttack,stats.transform_.position);
	}

	// dependency injection
	public void setPlayerObject(GameObject playerObject){
		playerAnimation = playerObject.GetComponent<AnimationManager>();
		stats = playerObject.GetComponent<CharacterStats>().attackStats;
		playerLayer = playerObject.layer;
	}
}
