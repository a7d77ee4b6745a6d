/*
 * Seeds prefs for characters and levels, then reloads in-memory state from them. initializeAll
 * runs the optional main initializer, seeds each character and each configured level with its
 * default unlock flag, and reloads the stuff store. Last, it reapplies unlocks earned from saved
 * records, which needs the level entries seeded first.
 */
using UnityEngine;

public class PrefsInitializer : MonoBehaviour {

	public MainPrefsInitializer mainPrefsInitializer;

	public void initializeAll(){
		
		if(mainPrefsInitializer != null){
			mainPrefsInitializer.initializeAll();
		}

		initializeCats();
		initializeLevels();

		initializeStuffAll();
		
		Levels.Instance.RecheckUnlockRequirements();
	}

	public void initializeLevels(){

		int cnt = Levels.Instance.levels.Count;
		if(cnt < 1){	//should never be less than 1
			return;
		}
		
		for(int i = 0; i < cnt; i++){
			PrefsKeys.initializeLevel(Levels.Instance.levels[i].levelParams, Levels.Instance.levels[i].unlockedByDefault);
		}
		
	}

	public void initializeCats(){
		
		int cnt = MainCharacters.Instance.characters.Count;

		if(cnt == 0)	return;

		for(int i = 0; i < cnt; i++){
			// Each character's prefs number must equal its list position. The first mismatch is
			// logged and stops seeding, so the characters after it are left unseeded.
			if(MainCharacters.Instance.characters[i].prefsParams.number != i){
				Debug.LogError("PrefsInitializer.initiaizeCharacters() : cat number in prefs is different than position on the list");
				return;
			}
			
			PrefsKeys.initializeStuff(
				MainCharacters.Instance.characters[i].prefsParams);
		}

	}

	public void initializeStuffAll(){
		StuffSingleton.Instance.loadDataFromPrefs();
	}
}
