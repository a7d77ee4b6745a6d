/*
 * Completes a gem purchase of a level. It marks the level purchased and unlocked in prefs, records
 * the gems and the buy, reloads the level's cached prefs, then loads the level.
 */
using UnityEngine;

public class LevelUnlockController {

	public static void unlockLevel(int gemCost, LevelParams levelToUnlock){

		PrefsKeys.setLevelKeyBool(
			levelToUnlock,
			PrefsKeys.LevelKey.Purchased,
			true);
		PrefsKeys.setLevelKeyBool(
			levelToUnlock,
			PrefsKeys.LevelKey.Unlocked,
			true);
		
		GeneralStatsCounter.Instance.addTotalGemsSpent(gemCost);
		AnalyticsController.reportBuy("level", levelToUnlock.makeString());
		
		Levels.Instance.loadDataFromPrefs(levelToUnlock);

		Levels.Instance.loadLevel(levelToUnlock, true, false); 
	}

}
