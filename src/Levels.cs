/*
 * Keeps the ordered list of LevelData set on a persistent "Levels" scene object and tracks the
 * active entry by its index. getLevelIndex matches a level on type, number and partNumber and
 * returns -1 on a miss, and several methods range-check that index before reading the list.
 * loadLevel stores door and selection state in PrefsKeys before switching scene, either directly
 * or through the loading scene. Saved progress is copied from PrefsKeys into each entry's
 * levelPrefs, and the reward entries on each level decide when other levels unlock.
 */
using UnityEngine;
using System.Collections.Generic;

public class Levels : MonoBehaviour {

	private static Levels instance = null;

	/// <summary>
	/// Unlike GeneralStatsCounter's getter, this creates nothing: with no "Levels" object in the
	/// scene it returns null and tries again on the next call.
	/// </summary>
	public static Levels Instance {
		get {
			if (instance == null) {
				GameObject levelsObject = GameObject.Find ("Levels");
				if (levelsObject != null) {
					DontDestroyOnLoad (levelsObject);
					Levels levels = levelsObject.GetComponent<Levels> ();
					if (levels != null) {
						instance = levels;
					} else
						instance = levelsObject.AddComponent<Levels> ();
				}
			}
			return instance;
		}
	}

	public List<LevelData> levels;

	/// <summary>
	/// Index into levels of the current level; -1 means none, which getActiveLevelData and
	/// getActiveLevel turn into fallback values.
	/// </summary>
	public int activeLevelIndex = -1;
	public bool isLevelActive = false;

	public LevelParams firstLevelParams;

	/// <summary>
	/// Saves the active level as both the door origin and the previously played level. It reads
	/// activeLevelIndex, so it must run before that index is replaced.
	/// </summary>
	public void unloadLevel(){
		PrefsKeys.setDoorPointFrom(levels[activeLevelIndex].levelParams);
		PrefsKeys.setLevelPreviousPlayed(levels[activeLevelIndex].levelParams);
		isLevelActive = false;
	}

	public void loadLevel(LevelParams levelParams, bool useLoadingScene, bool timeChallengeOn){

		// The outgoing level is saved as the door origin before activeLevelIndex changes. With no
		// level active, the origin becomes a None level 0, part 0.
		if(isLevelActive){
			unloadLevel();
		}
		else {
			PrefsKeys.setDoorPointFrom(new LevelParams(PrefsKeys.LevelType.None, 0, 0));
		}

		PrefsKeys.setDoorPointTo(levelParams);
		PrefsKeys.setLevelSelected(levelParams);

		activeLevelIndex = getLevelIndex(levelParams);
		isLevelActive = true;
		GeneralStatsCounter.Instance.addLoadedLevelCount(1);

		PrefsKeys.setTimeChallengeActive(timeChallengeOn);

		// With useLoadingScene the loading scene opens instead of the level. The chosen level
		// stays in activeLevelIndex and prefs, so actualLoadSelectedLevel or getSelectedLevelScene
		// can find it later.
		if(useLoadingScene){
			Application.LoadLevel(SceneManager.loading);
		}
		else {
			actualLoadSelectedLevel();
		}
	}

	public void actualLoadLevel(LevelParams levelParams){
		Application.LoadLevel(Instance.levels[getLevelIndex(levelParams)].sceneName);
	}

	public void actualLoadSelectedLevel(){
		Application.LoadLevel(Instance.levels[activeLevelIndex].sceneName);
	}

	public string getSelectedLevelScene(){
		return Instance.levels[activeLevelIndex].sceneName;
	}

	/// <summary>
	/// Returns the string "error" when the level is not in the list.
	/// </summary>
	public string getLevelScene(LevelParams levelParams){
		int index = getLevelIndex(levelParams);
		if(index >= 0 && index < Instance.levels.Count)	return Instance.levels[index].sceneName;
		else return "error";
	}

	/// <summary>
	/// Linear search that compares all three fields; the first match wins, so a later duplicate is
	/// never returned.
	/// </summary>
	public int getLevelIndex(LevelParams levelParams){


		for(int i = levels.Count, j = 0; j < i; j++){

			if(levelParams.partNumber == levels[j].levelParams.partNumber && levelParams.type == levels[j].levelParams.type && levelParams.number == levels[j].levelParams.number){	
				return j;
			}

		}

		return -1;
	}

	/// <summary>
	/// With no active level, a new LevelData that is not in the list is returned.
	/// </summary>
	public LevelData getActiveLevelData(){
		if(activeLevelIndex >= 0){
			return levels [activeLevelIndex];
		}
		else return new LevelData();
	}

	/// <summary>
	/// Falls back to House level 1, part 0 when no level is active.
	/// </summary>
	public LevelParams getActiveLevel(){
		if(activeLevelIndex >= 0){
			return levels[activeLevelIndex].levelParams;
		}
		else return new LevelParams(PrefsKeys.LevelType.House, 1, 0);
	}
	
	#region new loading from prefs

	public void loadLevelData(LevelParams levelParams){
		int levelIndex = getLevelIndex(levelParams);
		loadLevelData(levelIndex);
	}

	public void loadActiveLevelData(){
		 loadLevelData(activeLevelIndex);
	}

	/// <summary>
	/// Out-of-range indexes, including -1 from an unknown LevelParams, are logged and ignored.
	/// </summary>
	public void loadLevelData(int levelIndex){
		
		if(levelIndex >= levels.Count || levelIndex < 0){
			Debug.LogError("Levels.loadLevelData  : levels index is out of range");
			return;
		}
		
		levels[levelIndex].levelPrefs = PrefsKeys.loadLevelData(levels[levelIndex].levelParams);

	}
	
	/// <summary>
	/// Gets a reference to a leve. If you use this method you get Reference to the level data
	/// and so you can change data in Prefs object but without even usueing the 
	/// loadLevelData so we have to be carefull when we use this method
	/// </summary>
	/// <returns>The level data.</returns>
	/// <param name="level">Level.</param>
	public LevelData getLevelData(LevelParams level){
		
		int index = getLevelIndex(level);
		LevelData lvlData = new LevelData();
		// On a miss the caller gets a new LevelData that is not in the list, so changes to it are
		// not kept.
		if(index >= 0 && index < levels.Count)	{
			lvlData = levels[index];
		}
		
		return lvlData;
	}

	public LevelPrefs getLevelPrefs (LevelParams level){
		
		int index = getLevelIndex(level);
		LevelPrefs lvlPref = new LevelPrefs();
		if(index >= 0 && index < levels.Count)	lvlPref = levels[index].levelPrefs;
		return lvlPref;
	}


	/// <summary>
	/// Reloads every entry's prefs, then restores activeLevelIndex from the saved selection; it
	/// becomes -1 when that level is not in the list.
	/// </summary>
	public void loadDataFromPrefs(){
		for(int i = levels.Count, j = 0; j < i; j++) {

			levels[j].levelPrefs = PrefsKeys.loadLevelData(levels[j].levelParams);
		}

		LevelParams lvlParams = PrefsKeys.getLevelSelected();
		activeLevelIndex = getLevelIndex(lvlParams);
	}

	public void loadDataFromPrefs(LevelParams level){

		int index = getLevelIndex(level);
		if(index >= 0 && index < levels.Count){
			levels[index].levelPrefs = PrefsKeys.loadLevelData(levels[index].levelParams);
		}
		else {
			Debug.LogWarning("Levels, loadLevelFromPrefs(), level [" + index + "] < 0 or >= levels.Count!");
		}

	}

	#endregion

	/// <summary>
	/// Scans each level's rewards in list order for a Level reward that points at levelToUnlock. On
	/// the first hit it returns true with that reward's stars and points and the level that holds
	/// the reward. Otherwise it returns false with 0 points, 0 stars and levelToUnlock itself.
	/// </summary>
	public bool findUnlockRequirements(LevelParams levelToUnlock, out LevelUnlockRequirments unlockRequirements){

		unlockRequirements = new LevelUnlockRequirments(levelToUnlock, 0, 0);

		if(levels == null)	return false;
		int cnt = levels.Count;
		if(levels.Count < 1) return false;

		for(int i = 0; i < cnt; i++){
			if(levels[i].rewards != null  &&  levels[i].rewards.Count > 0){
				foreach(RewardData rew in levels[i].rewards){
					if(rew.type == RewardData.RewardType.Level && 
					   rew.levelParams.type == levelToUnlock.type && rew.levelParams.number == levelToUnlock.number && rew.levelParams.partNumber ==  levelToUnlock.partNumber){
						unlockRequirements.stars = rew.starsToUnlock;
						unlockRequirements.points = rew.pointsToUnlock;
						unlockRequirements.level = levels[i].levelParams;
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the rewards newly reached when the record rises from prevRecord to newRecord, either
	/// by points or by stars.
	/// </summary>
	public List<RewardData> getRewardsFromScore(int prevRecord, int newRecord, LevelParams level){
		
		List<RewardData> list = new List<RewardData>();
		int index = getLevelIndex(level);
		if(index >= 0 && index < levels.Count){
			int cnt = levels[index].rewards.Count;
			int pointStarsPrev = 0;
			int pointStarsNow = 0;
			
			// Stars come from the three thresholds, checked highest first. Example: with
			// thresholds 100/200/300, prev 150 gives 1 star and new 320 gives 3, so a reward
			// needing 2 stars or 250 points is returned, while one needing 1 star is not.
			if(prevRecord >= levels[index].pointsThreeStar)			pointStarsPrev = 3;
			else if(prevRecord >= levels[index].pointsTwoStar)		pointStarsPrev = 2;
			else if(prevRecord >= levels[index].pointsOneStar)		pointStarsPrev = 1;
			
			if(newRecord >= levels[index].pointsThreeStar)			pointStarsNow = 3;
			else if(newRecord >= levels[index].pointsTwoStar)		pointStarsNow = 2;
			else if(newRecord >= levels[index].pointsOneStar)		pointStarsNow = 1;

			foreach(RewardData reward in levels[index].rewards){
					// A zero requirement never matches, so a reward that depends only on points or
					// only on stars leaves the other at 0.
					if((reward.pointsToUnlock != 0 && reward.pointsToUnlock <= newRecord && reward.pointsToUnlock > prevRecord) ||
					   (reward.starsToUnlock != 0 && reward.starsToUnlock <= pointStarsNow && reward.starsToUnlock > pointStarsPrev)){
						
						list.Add(reward);
				}
			}
		}
		
		return list;
	}

	/// <summary>
	/// Replays each level's saved record from zero so every Level reward already earned is applied
	/// again. The target level is marked unlocked both in memory and in prefs, so repeated runs
	/// give the same result.
	/// </summary>
	public void RecheckUnlockRequirements(){
		int cnt = levels.Count;
		List<RewardData> list = new List<RewardData>();
		
		for(int i = 0; i < cnt; i++){
			list = getRewardsFromScore(0, PrefsKeys.getLevelKeyInt(levels[i].levelParams, PrefsKeys.LevelKey.Record), levels[i].levelParams);
			if(list != null && list.Count > 0){
				for(int j = 0; j < list.Count; j++){
					if(list[j].type == RewardData.RewardType.Level && list[j].levelParams.type != PrefsKeys.LevelType.None){
						int index = getLevelIndex(list[j].levelParams);
						levels[index].levelPrefs.unlocked = true;
						PrefsKeys.setLevelKeyBool(list[j].levelParams, PrefsKeys.LevelKey.Unlocked, true);
					}
				}
			}
		}
	}
	
}//class

/// <summary>
/// Serializable so Unity can store it in serialized fields such as firstLevelParams.
/// </summary>
[System.Serializable]
public class LevelParams {
	
	public PrefsKeys.LevelType type;
	public int number;
	public int partNumber;
	
	public LevelParams( PrefsKeys.LevelType typ, int nr, int floorNr){
		type = typ;
		number = nr;
		partNumber = floorNr;
	}

	/// <summary>
	/// Example: House level 2, part 1 gives "House_2_1", which is the item name in buy reports.
	/// </summary>
	public string makeString(){
		return type.ToString() + "_" + number + "_" + partNumber;
	}
	
}
