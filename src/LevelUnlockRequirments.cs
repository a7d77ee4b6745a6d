/*
 * Holds the points and stars an unlock needs, plus the level those requirements refer to.
 */
using UnityEngine;

public class LevelUnlockRequirments {

	public LevelParams level;
	public int points;
	public int stars;

	public LevelUnlockRequirments(LevelParams lvl, int pointsToUnlock, int starsToUnlock){
		level = lvl;
		points = pointsToUnlock;
		stars = starsToUnlock;
	}
}
