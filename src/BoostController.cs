/*
 * Manages a boost meter that charges over time and drains while a boost runs, along with the boost
 * particle effect and sound. The Instance property finds or creates a single instance by object
 * name. setPlayerObject must run before startBoost, endBoost or Update's release path, because it
 * supplies the stats, the particle controller and the audio source. Update charges chargedAmount
 * toward 1 while not releasing. startBoost switches to releasing, during which the amount falls
 * linearly to 0 over BOOST_DURATION, and endBoost then resets the meter.
 */
using UnityEngine;
using System.Collections;

public class BoostController : MonoBehaviour {
	
	private ParticleController particleController;
	private BoostStats boostStats;
	private float chargedAmount = 0.0f;
	public float chargeTimeStep = 0.01f;
	public float chargeComboStep = 0.1f;
	/// <summary>
	/// Set once charging reaches 1 so combo charges stop adding; endBoost clears it.
	/// </summary>
	private bool chargingDisabled = false;

	// it's timer so it doesn't depend of the framerate
	private bool releasing = false;
	/// <summary>
	/// Seconds since startBoost; release compares it with BOOST_DURATION.
	/// </summary>
	private float releaseTimeElapsed;

	public bool useBoostSoundFadeOut = true;
	private AudioSource _audioSource;

	//singleton
	static BoostController instance;
	public static BoostController Instance { 
	    get {
			// Lookup order: the cached instance, then a BoostController on an object named
			// BoostController, otherwise one is added to that object or to a new one.
			if (!instance) {
				GameObject anObject = GameObject.Find("BoostController");
				
				if (anObject){
					BoostController baseObject = anObject.GetComponent<BoostController>();
					if(baseObject != null){
						instance = baseObject;
					}else{
						instance = anObject.AddComponent<BoostController>();
					}
				}else{
					anObject = new GameObject ("BoostController");
					instance = anObject.AddComponent<BoostController>();
				}
			}
			return instance;
	    }
	}

	public void startBoost(){
		playBoostSound ();
		particleController.playParticleEffect ();
		releaseTimeElapsed = 0;
		releasing = true;
	}

	public void endBoost(){
		stopBoostSound ();
		particleController.stopParticleEffect ();
		chargedAmount = 0;
		releasing = false;
		chargingDisabled = false;
	}

	public void chargeWithComboCompleted(){
		if (!chargingDisabled) {
			// There is no clamp here, but charge clamps values of 1 or more back to 1 on the next
			// Update that is not releasing.
			chargedAmount += chargeComboStep;
		}
	}

	public void setCharge(float value){
		chargedAmount = value;
		if (value > 1) {
			chargedAmount = 1;
		}else if (value < 0) {
			chargedAmount = 0;
		}
	}

	public void playBoostSound(){
		if (_audioSource != null) {
			// A fade-out of the last boost still running would lower the new sound.
			StopCoroutine ("soundFadeOut");
			_audioSource.volume = 1;
			CharacterSounds.playCustomSound (boostStats.stats.soundOnBoost, _audioSource);
		} else {
			CharacterSounds.playCustomSound (boostStats.stats.soundOnBoost, boostStats.gameObject);
		}
	}

	public void stopBoostSound(){
		if (_audioSource == null) {
			return;
		}
		if (useBoostSoundFadeOut) {
			StartCoroutine ("soundFadeOut");	
		} else {
			_audioSource.volume = 0;
		}
	}

	IEnumerator soundFadeOut (){
		while (_audioSource.volume > 0.01f) {
			// Each frame keeps 80% of the volume, e.g. 1, 0.8, 0.64, so from full volume it takes
			// about 21 frames to drop below 0.01.
			_audioSource.volume = Mathf.Lerp(_audioSource.volume,0,0.2f);
				yield return 0;
		}
		_audioSource.volume = 0;

		yield return 0;		
	}

	public bool isBoostAvailable(){
		return chargedAmount >= 1;
	}
	
	// dependency injection
	public void setPlayerObject(GameObject playerObject){

		boostStats = playerObject.GetComponent<CharacterStats>().boostStats;

		GameObject go = (GameObject)Instantiate (boostStats.stats.boostParticlesPrefab, boostStats.transform.position, Quaternion.identity);
		go.transform.parent = boostStats.transform;
		go.transform.localRotation = Quaternion.identity;
		
		particleController = go.GetComponent<ParticleController> ();

		_audioSource = boostStats.GetComponent<AudioSource> ();
		if (_audioSource == null) {
			_audioSource = boostStats.gameObject.AddComponent<AudioSource>();
		}
	}

	void Update(){
		if (releasing) {
			release();
		} else {
			charge();
		}
	}

	void charge(){
		// chargeTimeStep is a rate per second: at the default 0.01 a full charge from 0 takes 100
		// seconds.
		chargedAmount += chargeTimeStep * Time.deltaTime;
		if (chargedAmount >= 1) {
			chargedAmount = 1;
			chargingDisabled = true;
		}
	}

	void release(){
		releaseTimeElapsed += Time.deltaTime;
		if (releaseTimeElapsed <= boostStats.stats.BOOST_DURATION) {
			// Linear drain: with BOOST_DURATION 5, 2 seconds in leaves 1 - 2/5 = 0.6.
			chargedAmount = 1 - releaseTimeElapsed/boostStats.stats.BOOST_DURATION;

			// if is not playing and is enabled to play inside update
			if(!_audioSource.isPlaying){ 
				playBoostSound ();
			}
		}else{
			endBoost();
		}
	}


	
}
