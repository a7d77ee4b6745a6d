using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC_AI : MonoBehaviour {

public enum AiState { Normal, Follow, Run, RandomRun, Chase, Tween, FakeTween, FreeRoam, Idle, Dead, Barking }
public AiState state;
public float HIT_FORCE = 1000F;
	//specific objects on state of ai.
	public bool runningAwayEnabled; //czy maja uciekac
	public bool chasingEnabled; //czy dodatkowo ma ciagle gonic (nie prog)
	public GameObject catchReceiver; //do czego wyslac eventa z zlapaniem go.
	public string catchFunctionName; //ktora funkcje wyslac
	public bool runningAwayCheckEnabled; //czy juz powinien uciekac gdy bliżej od sight
	public bool chasingCheckEnabled; //czy jak go łapie ma przestac go ścigać
	public bool stopCheckEnabled; //czy ma przestac sie zachowywac tak jakby ucieka lub goni all always
	//im na empty object -> idle + chasingenabled + chasingcheck = prog
	
	public Transform followObject;
	public bool randomFollow; //losowy follow?
	public bool isFreeRoamSphereLimited; //czy ograniczony sferą? wtedy maxTime ogranicza zakres, a nie czas i szybkosc
	public float freeRoamLimitDistance = 5F;
	public bool isRunRandom; //czy random przy normalnym schowaniu!
	float requiredSqrDistanceToChangeTarget = 1F; public float requiredSqrDistanceToCatchTarget = 4F;
	public bool isCatchOnCollision = true; //na true kiedy jest robkiem zeby to na biegu atakowalo
	public float runningCheckFrequency = 1F; //jak czesto sprawdza czy ma [uciekac|gonic|przestac uciekac]
	public float speed = 6F, turnSpeed = 4F, runSpeed = 6F, chasingSpeed = 6F, followSpeed = 6F, followMaxSpeed =12F, followRandomRadius = 3F;
	public float constantFollowFrequency = 1F;
	public float runRandomRadius = 10F, runRandomMaxTime = 3F, runRandomMinTime = 1F;
		
	public float tweenSpeed = 4F;
	
	public string TWEEN_ANIMATION_NAME = "DEFAULT", RUN_ANIMATION_NAME = "DEFAULT", CHASE_ANIMATION_NAME = "DEFAULT", NORMAL_ANIMATION_NAME = "DEFAULT", IDLE_ANIMATION_NAME = "DEFAULT", WALK_ANIMATION_NAME = "DEFAULT";
	public bool modifyAnimationSpeed;
	public float tweenAnimationMultiplayer = 0.8F, normalAnimationMultiplayer = 1F, runAnimationMultiplayer = 0.22F, chaseAnimationMultiplayer = 0.22F, idleAnimationMultiplayer = 1F, walkAnimationMultiplayer = 1F;
	
	
	public string PATH_NAME =  "<WPISZ TO KONIECZNIE!>";
	public FakeTweenPath fakePath; private int fakePathPoint;
	
	private Vector3 startPosition;
	private Vector3 goToPosition;
	
	private Transform player;
	private bool playerFound;
	private Transform myTransform;
	private Rigidbody myRigidbody;
	
	public float sight = 10F, randomRunDistance = 30F, maxDistance = 80F;
	/// <summary>
	/// These are only initial values; Start recomputes them from sight, randomRunDistance and
	/// maxDistance, so inspector edits to the distances take effect there.
	/// </summary>
	private float sqrSight = 100F, sqrRandomRunDistance = 30F*30F, sqrMaxDistance = 80F*80F;
	public float rayDistance = 1F;
	public float shoulderMultiplier = 0.4F, enemyHeight = 0.1F;
		private Vector3 desiredVelocity = Vector3.zero;
		public LayerMask chasingMask; RaycastHit hit;
			public Collider cargo;
			private bool raycastsEnabled;
			public bool disableRaycastsOnLowQuality = true, disableRunningOnLowQuality;
			public bool disableRaycastsOnRoaming = true, disableRaycastsOnFakeTween = true, disableRaycastsOnFollow = true;
			public AudioClip[] screamAudio;
			private float tempFollowSpeed;
			public float tweenTime;
	
	/// <summary>
	/// Quality is read first so the per-state raycast overrides in changeState, reached below, are
	/// applied on top of it rather than overwritten by it.
	/// </summary>
	void Start() { resetRaycastsEnabled();
		GameObject p = GameObject.FindGameObjectWithTag("Player");
		if(p!= null)
			player = p.transform;
		
		myTransform = transform;
		myRigidbody = rigidbody;
		startPosition = myTransform.position;
		playerFound = false;
			sqrSight = sight*sight;
			sqrMaxDistance = maxDistance*maxDistance;
			sqrRandomRunDistance = randomRunDistance*randomRunDistance;
		goToPosition = myTransform.position;
		
		if(player != null)
			playerFound = true;
		
		setAnimationNamesAndSpeeds();
		
		// The AudioSource is only added for NPCs that can run or chase; Update's Run and RandomRun
		// cases and playBarkSound use audio without a null check, so those states need one of
		// these flags.
		if(runningAwayEnabled || chasingEnabled) {
			gameObject.AddComponent<AudioSource>();
			audio.dopplerLevel = 0F;
			audio.minDistance = 1F;
			audio.maxDistance = 20F;
			audio.priority = 256;
			audio.rolloffMode = AudioRolloffMode.Linear;
		}
		
		// changeState is called with the current state, so the Tween exit check is skipped and the
		// initial state's animation, invokes and raycast flags are set up; it comes after the
		// AudioSource, which a starting Chase or Run plays its scream on.
		changeState(state);
	}
		
		/// <summary>
		/// Called on every state change, so states that switch raycasts off only do so until the
		/// next change. Without a saved QUALITY key raycasts stay off; on any value other than
		/// NEW_HIGH or NEW_MEDIUM, runningAwayCheckEnabled can also be cleared, and that is never
		/// set back here.
		/// </summary>
		void resetRaycastsEnabled() {
			if(PlayerPrefs.HasKey("QUALITY")) {
				string	q = PlayerPrefs.GetString("QUALITY");
				if(q == "NEW_HIGH" || q == "NEW_MEDIUM") { raycastsEnabled = true;
				}
				else {
				if(disableRunningOnLowQuality) runningAwayCheckEnabled = false;
				if(disableRaycastsOnLowQuality) raycastsEnabled = false;
				}
				
			} else raycastsEnabled = false; //zeby nie mialy problemow na low ?
		}
		
	void setAnimationNamesAndSpeeds() {
		if(WALK_ANIMATION_NAME == "DEFAULT") WALK_ANIMATION_NAME = "walk";
		if(NORMAL_ANIMATION_NAME == "DEFAULT") NORMAL_ANIMATION_NAME = "idle1";
		if(IDLE_ANIMATION_NAME == "DEFAULT") IDLE_ANIMATION_NAME = "idle1";
		if(RUN_ANIMATION_NAME == "DEFAULT") RUN_ANIMATION_NAME = "run_panik";
		if(CHASE_ANIMATION_NAME == "DEFAULT") CHASE_ANIMATION_NAME = "run";
		if(TWEEN_ANIMATION_NAME == "DEFAULT") TWEEN_ANIMATION_NAME = "walk";
		
		if(modifyAnimationSpeed) {
		if(animation[WALK_ANIMATION_NAME] != null) animation[WALK_ANIMATION_NAME].speed = walkAnimationMultiplayer * speed;
		if(animation[IDLE_ANIMATION_NAME] != null) animation[IDLE_ANIMATION_NAME].speed = idleAnimationMultiplayer;
		if(animation[NORMAL_ANIMATION_NAME] != null) animation[NORMAL_ANIMATION_NAME].speed = normalAnimationMultiplayer;
		if(animation[RUN_ANIMATION_NAME] != null) animation[RUN_ANIMATION_NAME].speed = runAnimationMultiplayer * runSpeed;
		if(animation[CHASE_ANIMATION_NAME] != null) animation[CHASE_ANIMATION_NAME].speed = chaseAnimationMultiplayer * runSpeed;
		
		// With a fixed tweenTime the clip speed is not scaled by tweenSpeed, e.g. 0.8 instead of
		// 0.8*4 = 3.2.
		if(animation[TWEEN_ANIMATION_NAME] != null) if(tweenTime == 0F) animation[TWEEN_ANIMATION_NAME].speed = tweenAnimationMultiplayer * tweenSpeed;
			else   animation[TWEEN_ANIMATION_NAME].speed = tweenAnimationMultiplayer; //szybkosc powina byc za pomoca uwzgledniania czasu
		}
	}
	
	public void changeState(AiState newState) {
		// Clears every Invoke and InvokeRepeating on this component, including stopBarking and the
		// repeated checks, so each state must re-register what it needs below.
		CancelInvoke();
		resetRaycastsEnabled();
		//wszystkie powracajace wywolania niezbedne dla peejwnego stanu:
		
		if(newState != AiState.Tween && this.state == AiState.Tween) { //wykrycie jego istotnego wyjscia ze stanu. Przydatne dla astarCallback()
			toggleTween(false); //sprawdza czy ma działać astar
		}
		
		//jesli nie uciekania i nie ma sie juz gonic ->to maze sie catchnac albo dostac runninga.
			if(newState != AiState.Run && newState != AiState.Chase && newState != AiState.RandomRun) {
		toggleRun(false, false); toggleChase(false);
				//czy juz trzeba jej uciekac, albo sie gonic, albo przestac?
		if(runningAwayCheckEnabled) InvokeRepeating("checkIfShouldRun",runningCheckFrequency,runningCheckFrequency);
			else if(chasingCheckEnabled) InvokeRepeating("checkIfShouldChase",runningCheckFrequency,runningCheckFrequency);
			}
	
		// Assigned after the Tween exit check above and before the switch, so changeRandomDirection,
		// reached from RandomRun below, computes its first target for the new state.
		this.state = newState;
			//dla nowego stanu:
		switch(newState)
		{
		case AiState.Normal:
				animation.clip = animation.GetClip(NORMAL_ANIMATION_NAME);
				animation.Play();
				break;
		case AiState.Idle: //gdy kolo wyspi sie zasypia i czuwac, nie ruszajac sie nigdzie		sight random miedzy 5 a 7 (zeby moc stawac na drodze i dopiero uciec)
			animation.clip = animation.GetClip(IDLE_ANIMATION_NAME);
			// Sight becomes random in 0.5..7, e.g. a value of 0.5 gives 0.5+3.25 = 3.75, squared
			// to about 14.06 for the distance checks.
			sight = 0.5F + 6.5F*UnityEngine.Random.value;
			sqrSight = sight * sight;
			animation.CrossFade(IDLE_ANIMATION_NAME);
			break;
		case AiState.FreeRoam: //gdy kolo zostaje bez uczucia wolanego, chodzi piechota tam i z powrotem!
				if(animation[WALK_ANIMATION_NAME] != null && modifyAnimationSpeed) animation[WALK_ANIMATION_NAME].speed = walkAnimationMultiplayer * speed;
				animation.clip = animation.GetClip(WALK_ANIMATION_NAME);
				animation.Play();
			changeTargetOnSphere();
			if(disableRaycastsOnRoaming) raycastsEnabled = false;
			//losowo wyznacza miejsce, przechodzi linearnie do tego miejsca, po czym losuje nowe miejsce itd.
			break;
		case AiState.Tween:
			break;
		
		case AiState.Chase:
			//odpycha wszystko w promieniu, oraz gna gracza	
			
				toggleChase(true);
				if(stopCheckEnabled) InvokeRepeating("checkIfShouldStop",UnityEngine.Random.value,runningCheckFrequency);
				StartCoroutine(playBarkSoundCoroutine(0.6F, 0.5F, 5F, AiState.Chase));
			break;
		
		case AiState.FakeTween:
			//pozwala przejsc bez licencji ale i tak ma sprawdzac raycasty
			if(fakePath != null) {
				fakePathPoint = fakePath.getNearestPoint(myTransform.position);
				goToPosition = fakePath.getPoint(fakePathPoint);
				
				animation.clip = animation.GetClip(TWEEN_ANIMATION_NAME);
				if(modifyAnimationSpeed) if(animation[TWEEN_ANIMATION_NAME] != null) animation[TWEEN_ANIMATION_NAME].speed = tweenSpeed*tweenAnimationMultiplayer;
				animation.Play();
			} else { changeState(AiState.Idle); return; }
			if(disableRaycastsOnFakeTween) raycastsEnabled = false;
			break;
		
		
		case AiState.Follow:
				animation.clip = animation.GetClip(WALK_ANIMATION_NAME);
				animation.Play();
			changeFollowPoint();
			if(disableRaycastsOnFollow) raycastsEnabled = false;
			// Follow speed is derived per interval in changeFollowPoint, so the target is
			// refreshed every constantFollowFrequency seconds.
			InvokeRepeating("changeFollowPoint",constantFollowFrequency,constantFollowFrequency);
			break;
			
		case AiState.Run:
			//ucieka od kazdej bliskiej istotki wg mnie
				toggleRun(true,false);
				if(stopCheckEnabled) InvokeRepeating("checkIfShouldStop",UnityEngine.Random.value,runningCheckFrequency);
			break;
			
		case AiState.RandomRun:
			//ucieka w sposob zrandomizowany jak kangur!
				toggleRun(true,true);
				if(stopCheckEnabled) InvokeRepeating("checkIfShouldStop",UnityEngine.Random.value,runningCheckFrequency);
			break;
			
		case AiState.Dead:
			//np. odszedl w ogole
			if(audio != null) Destroy(audio);
			if(cargo != null) { cargo.enabled = true;
			if(cargo.gameObject.GetComponent<Rigidbody>() == null) { cargo.gameObject.AddComponent<Rigidbody>(); }
			cargo.transform.parent = null;
			}
		break;
				
			case AiState.Barking:
				animation.clip = animation.GetClip("barking");
			animation.Play();
			Invoke("stopBarking",5);
			InvokeRepeating("playBarkSound",0.1F,0.545F);
				break;
		}
	}
	
	void Update()
	{
		// Reset each frame; only Moving sets it, so FixedUpdate leaves velocity to physics in
		// states that do not move.
		correctVelocity = false;
		switch(state) {
		case AiState.Normal: //nie rób nic
			break;
		case AiState.Dead: //tak? :c
			break;
		case AiState.Idle: //brak ruchu
			break;
		
		
		case AiState.FreeRoam: //ustawia co 3s, jesli mniej niz np.0.5m od celu. //follow object zamienic na wolny cel dla follow state
			
			if(isFreeRoamSphereLimited) { //tylko jelsi na kole, a nie samodzielnie wylosowany
			if(checkIfTargetIsNear()) changeTargetOnSphere();
			}
			// When the roam is not sphere-limited, goToPosition is never refreshed here and must
			// come from changeRandomDirection.
			Moving((goToPosition - myTransform.position).normalized, speed);
			
			break;
		
		
		case AiState.Tween:
			//nie ruszaj się w update ;p
			break;
		
		
		case AiState.Chase:
			//PIERWSZA CZESC updat
			if(!isCatchOnCollision && checkIfChaseTargetIsNear()) { catchTarget(); }
			else  Moving((player.position - myTransform.position).normalized, chasingSpeed);

			break;

			

		case AiState.Barking:
			// Y is zeroed so the NPC turns to face the player without tilting.
			Vector3 temp = player.position - myTransform.position;
			temp.y = 0F;
			myTransform.forward = temp;
			break;
			
		case AiState.FakeTween:
			//ma licencje na przejście przez sciane też, ale akrucat opornosc z podloza
			if(checkIfTargetIsNear()) {
				//ustala nowy cel i jego wspolrzedne!
				getNextPointOnPath();
			}
			Moving((goToPosition - myTransform.position).normalized, tweenSpeed);
			break;
		
		
		case AiState.Follow: //musi sledzic zadanego gameobjecta wg bardziej wymagajacych wspolrzednych liczonych dla kazdego klatka
			Moving((goToPosition - myTransform.position).normalized, tempFollowSpeed);
				break;
			
		case AiState.Run:
			// Only this case guards against a missing player; other cases that read
			// player.position assume one was found.
			if(player == null) return;
			if(!audio.isPlaying && screamAudio != null && screamAudio.Length > 0) { audio.clip = screamAudio[UnityEngine.Random.Range(0, screamAudio.Length)]; audio.Play(); }
			if(isRunRandom) //czy losowy uciekyt czy odwrotny kierunek od gracza!
			Moving((goToPosition- myTransform.position).normalized, runSpeed);
			else Moving((myTransform.position - player.position).normalized, runSpeed);
			
			break;
			
		case AiState.RandomRun:
			if(!audio.isPlaying && screamAudio != null && screamAudio.Length > 0) { audio.clip = screamAudio[UnityEngine.Random.Range(0, screamAudio.Length)]; audio.Play(); }
			Moving((goToPosition- myTransform.position).normalized, runSpeed);
			break;
			
		}
		
	}
		
		void getNextPointOnPath() {
		 fakePathPoint = fakePath.getNextPoint(fakePathPoint);
		 goToPosition = fakePath.getPoint(fakePathPoint);
		}
		
		public IEnumerator playBarkSoundCoroutine(float time_, float minTime_, float maxTime_, AiState state_) {
			yield return new WaitForSeconds(time_);
			// Keeps rescheduling itself with a delay in minTime_..maxTime_, e.g. 0.5+4.5*0.4 = 2.3
			// s, until the state differs from the one it was started for.
			if(state == state_) {
			playBarkSound();
			StartCoroutine(playBarkSoundCoroutine(minTime_ +(maxTime_ - minTime_) * UnityEngine.Random.value, minTime_, maxTime_, state_));
			} else { StopCoroutine("playBarkSoundCoroutine"); }
		}
		
		void playBarkSound() {
		if( screamAudio != null && screamAudio.Length > 0) { audio.clip = screamAudio[UnityEngine.Random.Range(0, screamAudio.Length)]; audio.Play(); }
		}
		
		void FixedUpdate() {
		// Only the horizontal velocity from Moving is applied; vertical velocity is kept so
		// gravity and jumps still work.
		if(myRigidbody.isKinematic || !correctVelocity) return; //kinematic = no movements change.
		desiredVelocity.y = myRigidbody.velocity.y;
		myRigidbody.velocity = desiredVelocity;
		}
	
	
	private bool correctVelocity;
	void Moving(Vector3 lookDirection, float desiredSpeed)
	{
		//PIERWSZA CZESC UPDATE
		
		//dla wszystkich stanow narazie rzucajace sie raycastami we wszystkie strony rotacji!
		lookDirection.y = 0;
		Vector3 leftRayPoint, rightRayPoint, centerRayPoint;
		 leftRayPoint = myTransform.position - myTransform.right*shoulderMultiplier + myTransform.up*enemyHeight;
		 rightRayPoint = myTransform.position + myTransform.right*shoulderMultiplier + myTransform.up*enemyHeight;
		 centerRayPoint = (leftRayPoint + rightRayPoint) / 2;
		 bool canChangeVelocity = true;
		 { if(raycastsEnabled) {
		if (Physics.Raycast(leftRayPoint, myTransform.forward,out hit, rayDistance, chasingMask)){ //gooning
			Debug.DrawLine(leftRayPoint, hit.point, Color.red); canChangeVelocity = false;
			// A hit steers strongly away along the surface normal and stops forward motion this
			// frame.
			lookDirection +=hit.normal*20F;
		} else if(Physics.Raycast(rightRayPoint, myTransform.forward,out hit, rayDistance, chasingMask)){ //gooning
			Debug.DrawLine(rightRayPoint, hit.point, Color.red); canChangeVelocity = false;
			lookDirection +=hit.normal*20F;
		} else {
			Debug.DrawRay(leftRayPoint, myTransform.forward*rayDistance, Color.yellow);
			Debug.DrawRay(rightRayPoint, myTransform.forward*rayDistance, Color.yellow);
			Debug.DrawRay(centerRayPoint, myTransform.forward*rayDistance, Color.yellow);
		}}
		 }
		
		// When almost stopped (speed below about 0.32), a large sideways push turns it so it does
		// not stay stuck.
		if(myRigidbody.velocity.sqrMagnitude < 0.1F) {
			lookDirection += myTransform.right*20F; //~~kiedy nie moze przejsc to zaczyna biec!
		}
		 Quaternion newRotation = Quaternion.LookRotation(lookDirection);
		
		 // turnSpeed*deltaTime is the Slerp fraction, e.g. 4*0.02 = 0.08 of the remaining turn per
		 // frame.
		 myTransform.rotation = Quaternion.Slerp(myTransform.rotation, newRotation, turnSpeed*Time.deltaTime);
		
		if(canChangeVelocity) desiredVelocity = myTransform.forward * desiredSpeed;
		else desiredVelocity = Vector3.zero;
		//DRUGA CZEsC UPDATE
		
		 correctVelocity = true;
		
	}

	public void chaseObject(Transform newTarget) {
		player = newTarget;
	}
	
	public void chaseObject() {
		changeState(AiState.Chase);
	}
	/// <summary>
	/// Disabling chasing first keeps the Idle state's periodic check from starting a new chase at
	/// once.
	/// </summary>
	public void catchTarget() {
		chasingEnabled = false;
		chasingCheckEnabled = false;
		
		changeState(AiState.Idle);
		if(catchReceiver != null) {
			Send(catchReceiver, catchFunctionName);
		}
	}
	/// <summary>
	/// Barking lasts 5 s via stopBarking, which turns chasing back on; the knockback keeps a small
	/// upward part, y = 0.3 before normalizing.
	/// </summary>
	public void dogCatchTarget() {
		Debug.Log("dog catch !");
		chasingEnabled = false;
		chasingCheckEnabled = false;
		changeState(AiState.Barking);
		PointController.GetInstance().dogRemovePoint();
		Vector3 hitVector = (player.position - myTransform.position).normalized;
		hitVector.y = 0.3f;
		player.rigidbody.AddForce(hitVector.normalized*HIT_FORCE);
	}
	public void stopBarking() { chasingEnabled = true; chasingCheckEnabled = true;
		changeState(AiState.Idle);
	}
	
	void Send(GameObject receiver_, string fn) {
	if(string.IsNullOrEmpty(fn))
		return;
	if (receiver_ ==  null)
		receiver_ = gameObject;
	
	// With DontRequireReceiver a missing method is ignored instead of logging an error.
	receiver_.SendMessage(fn, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	void checkIfShouldChase() {
		if(!chasingEnabled || !chasingCheckEnabled || player == null) return;
		if((player.position - myTransform.position).sqrMagnitude < sqrSight) {
				//dodatkowa opcja -> czy sa przeszkody ktore zatrzymaja go przed ucieczką,a raczej oznacze tylko trzymaniem sie odstepu
				//bez gonitwy - stan Follow dla schowania.
				
				changeState(AiState.Chase);
			}
	}
	void checkIfShouldRun() {
		if(!runningAwayCheckEnabled || !runningAwayEnabled || player == null) return;
		if((player.position - myTransform.position).sqrMagnitude < sqrSight) {
				//dodatkowa opcja -> czy sa przeszkody ktore zatrzymaja go przed ucieczką,a raczej oznacze tylko trzymaniem sie odstepu
				//bez gonitwy - stan Follow dla schowania.
				
				changeState(AiState.Run);
			}
	}
	
	public void changeFollowPoint() {
			if(randomFollow) {
				Vector2 newPoint = UnityEngine.Random.insideUnitCircle;
				goToPosition = followObject.position + new Vector3(newPoint.x, 0, newPoint.y).normalized * followRandomRadius;
			}
			else {
				goToPosition = followObject.position;
			}
			float dist = (goToPosition - myTransform.position).magnitude;
			// Speed is picked so the NPC reaches the point in one refresh interval, e.g. 6 m over
			// 1 s gives 6, then it is capped at followMaxSpeed. The animation speed is set before
			// the cap and so can exceed it.
			tempFollowSpeed = dist/constantFollowFrequency;
			if(animation[WALK_ANIMATION_NAME] != null && modifyAnimationSpeed) animation[WALK_ANIMATION_NAME].speed = walkAnimationMultiplayer * tempFollowSpeed;
			if(tempFollowSpeed > followMaxSpeed) tempFollowSpeed = followMaxSpeed;
	}
	
	
	
	void checkIfShouldChangeToRandom() {
		if((player.position - myTransform.position).sqrMagnitude > sqrRandomRunDistance)
			changeState(AiState.RandomRun);
	}
	void checkIfShouldStop() {
		if((player.position - myTransform.position).sqrMagnitude > sqrMaxDistance) {
			changeState(AiState.Idle);
			}
	}
	/// <summary>
	/// Height is flattened so only horizontal distance counts; the limit of 1 squared means within
	/// 1 m.
	/// </summary>
	bool checkIfTargetIsNear() { goToPosition.y = myTransform.position.y;
		if((myTransform.position - goToPosition).sqrMagnitude <  requiredSqrDistanceToChangeTarget)
			return true;
		else return false;
	}
	
	bool checkIfChaseTargetIsNear() {
		if((myTransform.position - player.position).sqrMagnitude <  requiredSqrDistanceToCatchTarget)
			return true;
		else return false;
	}
	
	public void die() { runningAwayCheckEnabled = false; chasingCheckEnabled = false;
		changeState(AiState.Dead);
	}
	
	public void toggleChase(bool willChase) {
		if(willChase) {
			if(!chasingEnabled) {
				return;
			}
			if (cargo != null) { cargo.enabled = true;
			if(cargo.gameObject.GetComponent<Rigidbody>() == null) { cargo.gameObject.AddComponent<Rigidbody>(); }
			cargo.transform.parent = null;
			}
			if( screamAudio != null && screamAudio.Length > 0) { audio.clip = screamAudio[UnityEngine.Random.Range(0, screamAudio.Length)]; audio.Play(); }
			animation.clip = animation.GetClip(CHASE_ANIMATION_NAME);
			animation.CrossFade(CHASE_ANIMATION_NAME);
		} else { CancelInvoke(); //We haven't to do something special -- animacje zwalniaja sie w changeState
		}
	}
	
		public void toggleRun(bool willRun, bool isRandom) { //przestaje uciekac, odpowiednio za Follow?
		if(willRun) {
			
			if(!runningAwayEnabled) {
				return;
			}
			if (cargo != null) { cargo.enabled = true;
			if(cargo.gameObject.GetComponent<Rigidbody>() == null) { cargo.gameObject.AddComponent<Rigidbody>(); }
			cargo.transform.parent = null;
			}
			if( screamAudio != null && screamAudio.Length > 0) { audio.clip = screamAudio[UnityEngine.Random.Range(0, screamAudio.Length)]; audio.Play(); }
				animation.clip = animation.GetClip(RUN_ANIMATION_NAME);
				animation.Play();
			if(isRandom) { changeRandomDirection(); }
			else { CancelInvoke(); if(isRunRandom) changeRandomRunAwayDirection(); InvokeRepeating("checkIfShouldChangeToRandom",3F,3F); InvokeRepeating("checkIfShouldStop",1.1F,3F); }//nie przemieszcza sie liniowo bez walki az wykryje przeszkode,
		} else { //We haven't to do something special -- animacje zwalniaja sie w changeState
		}
	}
	
	
	
	public void changeTargetOnSphere() {
		Vector2 newPoint = UnityEngine.Random.insideUnitCircle;
		goToPosition = startPosition + new Vector3 (newPoint.x, 0, newPoint.y).normalized * freeRoamLimitDistance;
	}
	
	public void changeRandomDirection() { //czas random (runRandomTime) % wplyw runRandomMin/MaxTime
		if(state == AiState.RandomRun || (state == AiState.FreeRoam && !isFreeRoamSphereLimited)) {
			// Points are runRandomMaxTime*runSpeed away, e.g. 3*6 = 18 m; the method reschedules
			// itself every runRandomMinTime..runRandomMaxTime seconds regardless of state, until
			// changeState cancels it.
			goToPosition = myTransform.position + new Vector3(UnityEngine.Random.value - 0.5F, 0, UnityEngine.Random.value - 0.5F).normalized * (runRandomMaxTime) * runSpeed;
		}
		
		Invoke("changeRandomDirection", UnityEngine.Random.value*(runRandomMaxTime-runRandomMinTime) + runRandomMinTime);
	}
	
	public void changeRandomRunAwayDirection() { //wartosc x+ road || runrandomradius
		Vector2 newPoint = UnityEngine.Random.insideUnitCircle;
		// The target is the away-from-player direction plus a random direction, each scaled by
		// runRandomRadius, so at most twice that radius from the NPC.
		goToPosition = myTransform.position + (myTransform.position - player.position).normalized * runRandomRadius + new Vector3(newPoint.x, 0, newPoint.y).normalized * runRandomRadius; //  myPosition + object.normalized*radius
		Vector3 road = myTransform.position + (goToPosition - myTransform.position).normalized * runRandomMaxTime * runSpeed; //czas(max) razy predkosc
		Invoke("changeRandomRunAwayDirection", UnityEngine.Random.value*(runRandomMaxTime-runRandomMinTime) + runRandomMinTime);
	}
	
	public void toggleTween(bool willTween) { if(willTween) { moveAgain();
				animation.clip = animation.GetClip(TWEEN_ANIMATION_NAME);
				animation.Play();
			} else { }
	}
		
		private void moveAgain() {
			if(tweenTime > 0F) {
				
			} else {
			}
		}
	
	void OnCollisionEnter (Collision col) {
		if(state == AiState.Chase && col.transform == followObject) {
		    dogCatchTarget();   
		}
	}
}
