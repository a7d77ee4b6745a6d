/*
 * Keeps one persistent component that adds lifetime usage statistics to the PrefsKeysMain and
 * PrefsKeys stores and forwards events to AnalyticsController. The Instance getter finds or
 * creates the "GeneralStatsCounter" object and keeps it across scene loads, so Unity's scene-load,
 * pause, focus and quit callbacks keep arriving on it. Active app time runs from timeStarted;
 * pause and quit add it to the store, and resume resets it. Gameplay time runs between
 * gameplayStarted and gameplayStopped, and around pauses while a scene whose name contains "Level"
 * is loaded. Changes to played time are followed by a check that reports newly passed time
 * milestones.
 */
using UnityEngine;

public class GeneralStatsCounter : MonoBehaviour {


	/// <summary>
	/// Cached component, resolved lazily by the Instance getter on first access.
	/// </summary>
	private static GeneralStatsCounter instance;
	
	public static GeneralStatsCounter Instance{
		get {

			// An existing scene object named "GeneralStatsCounter" is reused and given the
			// component if it lacks one; otherwise a new object is created. Either way
			// DontDestroyOnLoad keeps it across scene changes.
			if( instance == null ){ 
				GameObject mainStats = GameObject.Find("GeneralStatsCounter");
				
				if(mainStats != null ){ 
					DontDestroyOnLoad(mainStats);	//(child should also keep going)
					GeneralStatsCounter statsCounter = mainStats.GetComponent<GeneralStatsCounter>();
					if(statsCounter != null){
						instance = statsCounter;
					}
					else instance = mainStats.AddComponent<GeneralStatsCounter>();
				}
				else	//also a failsave but technically shouldn't happen
				{	//if GeneralStatsCounter GameObject was not found in the scene (UI)
					mainStats = new GameObject("GeneralStatsCounter");
					DontDestroyOnLoad(mainStats);
					instance = mainStats.AddComponent<GeneralStatsCounter>();
				}
			}
			
			return instance;
		}
	}

	/// <summary>
	/// Real-time baseline for active app time. Until StartStatsCounter runs it is 0, so the first
	/// saved span counts from app startup.
	/// </summary>
	float timeStarted;

	/// <summary>
	/// Resets the active baseline and clears the gameplay flag without saving anything, so a
	/// gameplay span already running is dropped rather than added.
	/// </summary>
	public void StartStatsCounter(){
		timeStarted = Time.realtimeSinceStartup;
		isCountingGameplayTime = false;
	}

	/// <summary>
	/// Unity calls this after each scene load. With analytics enabled it reports the scene name
	/// and, when the new scene's name lacks "Level", saves and ends any running gameplay span.
	/// </summary>
	void OnLevelWasLoaded (){
		if(instance != null) instance.addTotalScenesLoaded(1);
		if (enabledAnalytics) {
			AnalyticsController.reportSceneLaunched(Application.loadedLevelName);
			checkAndSendTimeMilestone();
			
			if(!Application.loadedLevelName.Contains("Level")){
				stopCountingGameplayTime();
			}	
		}
	}

	/// <summary>
	/// Adds the real time since the baseline as active time and moves the baseline to now, so the
	/// same span is never counted twice. Example: baseline 10 s and now 70 s adds 60 s, and the
	/// next call counts from 70 s.
	/// </summary>
	void saveTimeActive(){
		addTotalTimeActive(Time.realtimeSinceStartup - timeStarted);
		timeStarted = Time.realtimeSinceStartup;
	}

	void startTimeActive(){
		timeStarted = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// On resume the active baseline is reset, an activation is counted and, inside a level,
	/// gameplay timing restarts.
	/// </summary>
	void OnApplicationPause(bool pause) {	//not perfect (pause, focus)
		checkAndSendTimeMilestone();
		if(pause){
			// On pause the active time so far is saved, and the baseline is reset on resume, so
			// time spent in the background is not counted as active.
			saveTimeActive();
			if(Application.loadedLevelName.Contains("Level")){
				stopCountingGameplayTime();
			}
		}
		else {
			startTimeActive();
			Instance.addTotalAppActivations(1);
			reenableSound();
			// Sound is restored at once and again three seconds later; Invoke finds the method by
			// its name string, so renaming reenableSound would break the delayed call.
			Invoke("reenableSound", 3f);
			if(Application.loadedLevelName.Contains("Level")){
				startCountingGameplayTime();
			}
		}
	}

	/// <summary>
	/// Advances the stored milestone one step at a time while TimeMilestones reports the next one
	/// passed for the whole seconds played, saving and reporting each step. Several milestones
	/// crossed at once are each reported, up to 100 per call.
	/// </summary>
	public void checkAndSendTimeMilestone(){
		int timeMilestone = PrefsKeysMain.getTimeMilestone(); 
		int limit = 100;
		while(TimeMilestones.getNextMilestonePassed(
			timeMilestone, Mathf.FloorToInt(PrefsKeysMain.getTotalTimePlayed()))
			&& limit > 0){
			timeMilestone++;
			PrefsKeysMain.setTimeMilestone(timeMilestone);
			AnalyticsController.reportTimeMilestone(timeMilestone);
			limit--;
		}
	}

	/// <summary>
	/// Inside a level, an open single-player wait is reported as ended with nobody joining, and
	/// gameplay time is saved before the final active-time save.
	/// </summary>
	void OnApplicationQuit() {
		if(Application.loadedLevelName.Contains("Level")){
			Instance.singlePlayerGameFinished(false);
			Instance.gameplayStopped();
		}
		checkAndSendTimeMilestone();
		saveTimeActive();
	}
	
	/// <summary>
	/// Gaining focus only restores sound; losing focus does nothing beyond the milestone check.
	/// </summary>
	void OnApplicationFocus(bool focus) {	//not perfect (pause, focus)
		checkAndSendTimeMilestone();
		if(focus){
			reenableSound();
		}
		else {
		}
	}

	void reenableSound(){
		AudioListener.pause = false;
		AudioListener.volume = 1;
	}

	/// <summary>
	/// The counters below each add cnt to a stored total in the prefs stores.
	/// </summary>
	public void addLoadedLevelCount(int cnt){
		PrefsKeysMain.addLevelsLoaded(cnt);
	}

	public void addTimeChallengesStarted(int cnt){
		PrefsKeys.setTimeChallengesStarted(cnt + PrefsKeys.getTimeChallengesStarted());
	}

	public void addTimeChallengesFinished(int cnt){
		PrefsKeys.increaseTimeChallengesFinished(cnt);
	}

	public void addLaunchCount(int cnt){
		PrefsKeysMain.addLaunchCnt(cnt);
	}

	public void addTotalTimePlayed(float timeToAdd){
		PrefsKeysMain.addTotalTimePlayed(timeToAdd);
	}

	public void addTotalTimeActive(float timeToAdd){
		PrefsKeysMain.addTotalTimeAppActive(timeToAdd);
	}

	public void addTotalScenesLoaded(int cnt){
		PrefsKeysMain.addScenesLoaded(cnt);
	}

	public void addTotalAppActivations(int cnt){
		PrefsKeysMain.addTotalAppActiveCnt(cnt);
	}

	public void addTotalGoldBought(int cnt){
		PrefsKeysMain.addTotalGoldBought(cnt);
	}

	public void addTotalGemsBought(int cnt){
		PrefsKeysMain.addTotalGemsBought(cnt);
	}

	public void addTotalGemsCollected(int cnt){
		PrefsKeysMain.addTotalGemsCollected(cnt);
	}

	public void addTotalGoldSpent(int cnt){
		PrefsKeysMain.addTotalGoldSpent(cnt);
	}
	
	public void addTotalGemsSpent(int cnt){
		PrefsKeysMain.addTotalGemsSpent(cnt);
	}

	public void addTotalPointsFreePlay(int cnt){
		PrefsKeys.addTotalPointsFreePlay(cnt);
	}
	
	public void addTotalPointsTimeChallenge(int cnt){
		PrefsKeys.addTotalPointsTimeChallenge(cnt);
	}


	//////////
	// Analytics

	bool enabledAnalytics = false;

	/// <summary>
	/// Only the scene-load reporting in OnLevelWasLoaded reads this flag; the other
	/// AnalyticsController calls in this class do not check it.
	/// </summary>
	public void enableAnalytics(bool enable){
		this.enabledAnalytics = enable;
	}

	//if true then it will count how much time game was launched (and overall for statistics)
	//from one home click to the next home click, or to the app quit
	bool isCountingGameplayTime = false;
	/// <summary>
	/// Measured with Time.time, which follows Time.timeScale, while active time uses real time.
	/// </summary>
	float gameplayTimeStarted;

	void startCountingGameplayTime(){
		// The start is taken only when no span is running, so a repeated start keeps the earlier
		// start time.
		if(!isCountingGameplayTime){
			gameplayTimeStarted = Time.time;
		}
		isCountingGameplayTime = true;
		checkAndSendTimeMilestone();
	}

	void stopCountingGameplayTime(){
		// Only an open span is added, so a second stop adds nothing. Example: started at 30 s and
		// stopped at 95 s adds 65 s to the stored total.
		if(isCountingGameplayTime){
			PrefsKeysMain.setTotalTimePlayed(PrefsKeysMain.getTotalTimePlayed() + Time.time - gameplayTimeStarted);
		}
		isCountingGameplayTime = false;
		checkAndSendTimeMilestone();
	}

	public void endSinglePlayerWait(bool success, float time){
		AnalyticsController.reportPlayerWait(success, time);
	}

	public void connectionTried(){
		AnalyticsController.reportPhotonConnectionAttempt();
	}

	public void connectionFailed(){
		AnalyticsController.reportPhotonConnectionFailure();
	}

	public void connectionSucceeded(){
		AnalyticsController.reportPhotonConnectionSuccess();

	}

	public void roomConnectionTried(){
		AnalyticsController.reportPhotonRoomConnectionAttempt();
	}
	
	public void roomConnectionFailed(){
		AnalyticsController.reportPhotonRoomConnectionFailure();
	}
	
	public void roomConnectionSucceeded(){
		AnalyticsController.reportPhotonRoomConnectionSuccess();
	}


	public void gameplayStarted(){
		startCountingGameplayTime();
	}

	public void gameplayStopped(){
		stopCountingGameplayTime();

		Debug.Log("Total time played: " + PrefsKeysMain.getTotalTimePlayed());
	}

	public void roundStarted(int numberOfPlayer = 1){
		// Each round start and finish adds one to the stored time-challenge counters.
		PrefsKeys.setTimeChallengesStarted(PrefsKeys.getTimeChallengesStarted() + 1);
	}

	public void roundFinished(int numberOfPlayer = 1){
		PrefsKeys.setTimeChallengesFinished(PrefsKeys.getTimeChallengesFinished() + 1);
	}

	/// <summary>
	/// Guards one open single-player wait: a second start keeps the first start time, and the wait
	/// is reported only once.
	/// </summary>
	bool singlePlayerGameActive;
	float singlePlayerGameStartedTime;

	public void singlePlayerGameStarted(){
		if(singlePlayerGameActive){
			return;
		}
		singlePlayerGameActive = true;
		singlePlayerGameStartedTime = Time.time;
	}

	public void singlePlayerGameFinished(bool someoneJoined){
		if(!singlePlayerGameActive){
			return;
		}
		singlePlayerGameActive = false;
		// Reports whether someone joined and the wait length in game seconds since
		// singlePlayerGameStarted.
		AnalyticsController.reportPlayerWait(someoneJoined, Time.time - singlePlayerGameStartedTime);
	}
}//class
