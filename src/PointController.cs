/*
 * On the first call, finds the PointController object by name, or creates it, and caches its
 * component. Later score feedback goes through that cached instance. The four named sound methods
 * play at this object's own position through CharacterSounds. The dog penalty changes the local
 * NetworkPlayer's score and then records its label.
 */
using UnityEngine;

/// <summary>
/// Scene singleton for score feedback: the hit and round sounds, the points labels and the dog's penalty.
/// </summary>
public class PointController : MonoBehaviour {

	private static PointController instance;

	public static PointController GetInstance() {
		if(instance == null) {
			GameObject go = GameObject.Find("PointController");
			if(go == null)
				go = new GameObject("PointController");
			instance = go.GetComponent<PointController>();
			if(instance == null)
				instance = go.AddComponent<PointController>();
		}
		return instance;
	}

	private const int POINTS_FOR_DOG = 1;

	public AnimationSoundSerialized catHitSoundWhoosh = new AnimationSoundSerialized();
	public AnimationSoundSerialized catHitSoundPunch = new AnimationSoundSerialized();
	public AnimationSoundSerialized catHitSoundGetHit = new AnimationSoundSerialized();
	public AnimationSoundSerialized roundEndSound = new AnimationSoundSerialized();
	public string lastLabel; // the last points label shown

	public void addPoints(string label, int points, Color color) {
		// Worked example: label "MESS" with 10 points gives "MESS +10", and "DOG" with -1 gives
		// "DOG -1". Zero gets no plus sign, as in "MESS 0".
		lastLabel = label + " " + (points > 0 ? "+" : "") + points;
		Debug.Log("Points: " + lastLabel);
	}

	public void playSound(AnimationSoundSerialized sound, Vector3 position) {
		CharacterSounds.playCustomSound(sound, position);
	}

	public void playCatHitSoundWhoosh() {
		playSound(catHitSoundWhoosh, transform.position);
	}

	public void playCatHitSoundPunch() {
		playSound(catHitSoundPunch, transform.position);
	}

	public void playCatHitSoundGetHit() {
		playSound(catHitSoundGetHit, transform.position);
	}

	public void playRoundEndSound() {
		playSound(roundEndSound, transform.position);
	}

	// the dog caught the local cat
	public void dogRemovePoint() {
		// Needs NetworkPlayer.MyInstance, which is set in the local cat's Awake. Nothing clamps
		// the score, so it can go below zero.
		NetworkPlayer.MyInstance.Score -= POINTS_FOR_DOG;
		addPoints("DOG", -POINTS_FOR_DOG, Color.red);
	}
}
