using UnityEngine;

/// <summary>
/// A level's saved state, as PrefsKeys.loadLevelData reads it; the defaults mean never initialised.
/// </summary>
public class LevelPrefs {

	public bool initialized;
	public bool unlocked;
	public bool played;
	public bool purchased;
	public long lastPlayedTime;
	public int record;
	public int stars;
	public int timeChallengesFinished;
	public int timeChallengesStarted;
	public int timesPlayed;
	public float totalTime;
}
