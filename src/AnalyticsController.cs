/*
 * Turns game, purchase, download, ad, networking and button events into event hits of category,
 * action, label and value. Most hits go through SendEventHitToGoogleAnalytics, and some reporters
 * also pass richer data to UnityAnalyticsController.Instance. Many reporters send a pair of
 * events: a "First" event, sent only when PrefsKeysAnalytics.addEventsReported returns exactly the
 * amount just added for that key, and a "Total" event, sent on every call. Groups of reporters are
 * gated by flags stored in PrefsKeysAnalytics, which the enable methods write. The class keeps no
 * instance state; every counter and flag it reads or writes lives in the prefs classes, so calls
 * can come in any order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnalyticsController  {

	// ----------- SCORE -----------------
	private const string score_tag = "score";
	private const string highscore_tag = "highScore";
	private const string score_tag_action = "timeChallengeScore";
	/// <summary>
	/// Action used when a score is a record; non-record scores use the character name as the action
	/// instead.
	/// </summary>
	private const string record_tag_action = "timeChallengeRecord";

	// ---------- STARS ----------
	private const string starsAchieved1 = "1StarAchievedFirstTime";
	private const string starsAchieved2 = "2StarsAchievedFirstTime";
	private const string starsAchieved3 = "3StarsAchievedFirstTime";
	private const string starsReportingEnabled = "starsReportingEnabled";

	// ---------- SCENES ---------
	private const string behaviour_tag = "behaviour";
	private const string sceneLaunched = "sceneLaunched";
	/// <summary>
	/// Appended to a scene name to build the label of reportSceneLaunched hits, so a scene named
	/// "Menu" yields "Menu_launchedFirst" and "Menu_launchedTotal".
	/// </summary>
	private const string launchedFirst = "_launchedFirst";
	private const string launchedTotal = "_launchedTotal";
	private const string sceneReportingEnabled = "sceneReportingEnabled";

	// ---------- GAMEFLOW ----------
	private const string gameflow = "gameflow";
	private const string gameflowReportingEnabled = "GameflowReportingEnabled";
	/// <summary>
	/// These suffixes serve both as actions of gameflow hits and as tails of the counter keys that
	/// decide the First hit; reportInteractionCompleted also reuses the launched pair as label
	/// suffixes.
	/// </summary>
	private const string lvlLaunchedFirst = "_launchedFirst";
	private const string lvlLaunchedTotal = "_launchedTotal";
	private const string lvlTCStartedFirst = "_TCStartedFirst";
	private const string lvlTCStartedTotal = "_TCStartedTotal";
	private const string lvlTCFinishedFirst = "_TCFinishedFirst";
	private const string lvlTCFinishedTotal = "_TCFinishedTotal";

	// ---------- INTERACTIONS ---------
	private const string interaction_tag = "interactions";

	// --------- SOCIAL STUFF ---
	private const string social_tag = "social";
	private const string socialReportingEnabled = "SocialReportingEnabled";
	/// <summary>
	/// In each First/Total pair the Total string is also appended to social_tag to form the counter
	/// key, while the First string only ever appears as an action.
	/// </summary>
	private const string facebookClickedFirst = "facebook_ClickedFirst";
	private const string facebookClickedCnt = "facebook_ClickedTotal";
	private const string twitterClickedFirst = "twitter_ClickedFirst";
	private const string twitterClickedCnt = "twitter_ClickedTotal";
	private const string everyplayButtonClickedFirst = "everyplay_ClickedFirst";
	private const string everyplayButtonClickedTotal = "everyplay_ClickedTotal";
	private const string facebookShareClickedFirst = "facebook_ShareClickedFirst";
	private const string facebookShareClickedTotal = "facebook_ShareClickedTotal";
	private const string facebookShareSuccessFirst = "facebook_ShareSuccessFirst";
	private const string facebookShareSuccessTotal = "facebook_ShareSuccessTotal";
	private const string facebookShareRewardedFirst = "facebook_ShareRewardedFirst";
	private const string facebookShareRewardedTotal = "facebook_ShareRewardedTotal";
	private const string twitterShareClickedFirst = "twitter_ShareClickedFirst";
	private const string twitterShareClickedTotal = "twitter_ShareClickedTotal";
	private const string everyplayReplayClickedFirst = "everyplay_ReplayFirst";
	private const string everyplayReplayClickedTotal = "everyplay_ReplayTotal";
	private const string moregamesClickedFirst = "moregames_ClickedFirst";
	private const string moregamesClickedCnt = "moregames_ClickedTotal";
	private const string buyFullClickedFirst = "buyfull_ClickedFirst";
	private const string buyFullClickedCnt = "buyfull_ClickedTotal";

	// ------------- LEADERBOARD ----------
	private const string leaderboardsReportingEnabled = "leaderboardsReportingEnabled";
	private const string firstInapsReportingEnabled = "firstInapsReportingEnabled";
	private const string behaviourReportingEnabled = "behaviourReportingEnabled";

	// ----------- LEADERBOARDS STUFF ----------
	private const string LeaderboardsAndMore = "leaderboards";
	private const string leaderboardsClickedFirst = "leaderboards_ClickedFirst";
	/// <summary>
	/// The ClickedTotal strings here also form the counter keys, prefixed with LeaderboardsAndMore.
	/// </summary>
	private const string leaderboardsClickedCnt = "leaderboards_ClickedTotal";

	private const string leaderboardsAuthedFirst = "leaderboards_ClickedAuthedFirst";
	private const string leaderboardsAuthedCnt = "leaderboards_ClickedAuthedTotal";

	private const string stars_tag = "firstTimeStars";
	private const string facebook_link_post_tag = "facebook link post";
	private const string facebook_tag= "facebook";
	
	private const string buy_tag= "buyItem";
	/// <summary>
	/// Public so that callers of reportBuy outside this class can pass a shared category string.
	/// </summary>
	public const string character_tag = "character";
	public const string hat_tag = "hat";
	public const string collar_tag = "collar";
	public const string shoes_tag = "shoes";
	public const string glasses_tag = "glasses";
	public const string level_tag = "level";
		
	/// <summary>
	/// reportScore drops any score above this bound; a score of exactly 2000000 is still sent.
	/// </summary>
	public const int maxScoreValue = 2000000;

	private const string in_app_tag = "inAppPurchase";

	private const string in_app_bought_tag = "inappBought";
	/// <summary>
	/// Category of every reportFirstInapp hit; the constants below name the metric carried in each
	/// hit's label or action.
	/// </summary>
	private const string first_inapp = "FirstInappv1000";
	private const string first_inapp_time_played = "timePlayed";
	private const string first_inapp_tc_finished = "tcFinished";
	private const string first_inapp_levels_launched = "levelsLaunched";
	private const string first_inapp_gems_owned = "gemsOwned";
	private const string first_inapp_gems_collected = "gemsCollected";
	private const string first_inapp_scene = "scene";

	private const string bundle_tag = "bundleDownload";
	private const string bundle_started_first = "startedFirst";
	private const string bundle_started_total = "startedTotal";
	private const string bundle_completed_first = "completedFirst";
	private const string bundle_completed_total = "completedTotal";
	private const string bundle_app_quit_first = "leftAppFirst";
	private const string bundle_app_quit_total = "leftAppTotal";
	/// <summary>
	/// Appended to quit and resume actions to mark the hit whose value is download progress rather
	/// than elapsed milliseconds.
	/// </summary>
	private const string bundle_app_quit_total_progress = "_progress";
	private const string bundle_app_resume_first = "reopenedAppFirst";
	private const string bundle_app_resume_total = "reopenedAppTotal";
	private const string brainCloudTag = "BrainCloud";
	private const string brainCloud_try_authenticate = "BCTryAuthenticate";
	private const string brainCloud_success_authenticate = "BCSuccessAuthenticate";
	private const string brainCloud_error_authenticate = "BCErrorAuthenticate";
	
	private const string brainCloud_try_ReadProperties = "BCTryReadProperties";
	private const string brainCloud_success_ReadProperties = "BCSuccessReadProperties";
	private const string brainCloud_error_ReadProperties = "BCErrorReadProperties";

	/// <summary>
	/// Suffixes appended to actions, labels or counter keys by many reporters; total is also sent
	/// on its own as a label in the ad and custom-game hits.
	/// </summary>
	private const string first = "First";
	private const string total = "Total";
	private const string buy_after_inapp_tag = "FirstBuyAfterInapp";
	private const string buy_after_first_inapp_tag = "FirstBuyAfterFirstInapp";
	private const string total_inaps_values = "totalSpent";
	private const string last_inap_value = "lastInappValue";

	private const string in_house_ads_connection_tag = "InHouseAdConnection";
	private const string in_house_ads_banner_tag = "InHouseAdBanner";
	private const string in_house_ads_interstitial_tag = "InHouseAdInterstitial";
	private const string in_house_ads_banner_displayed = "BannerDisplayed";
	private const string in_house_ads_banner_clicked = "BannerClicked";
	private const string in_house_ads_interstitial_clicked = "InterstitialClicked";
	private const string in_house_ads_interstitial_displayed = "InterstitialDisplayed";
	private const string in_house_ads_ad_id = "AdID";
	private const string in_house_ads_game_name = "TargetGameName";
	private const string in_house_ads_load_ad_data = "LoadAdData";
	/// <summary>
	/// Outcome suffixes appended to the load-ad-data and load-graphic actions, giving actions such
	/// as "LoadAdDataFailed".
	/// </summary>
	private const string failed = "Failed";
	private const string succeeded = "Succeeded";
	private const string attempted = "Attempted";
	private const string in_house_ads_load_graphic = "LoadGraphic";
	private const string in_house_ads_graphic_name = "GraphicName";
	
	private const string raterDisplayed = "RaterDisplayed";
	private const string raterYesClicked = "RaterYesClicked";
	private const string raterTag = "Rater";
	
	private const string sceneName = "SceneName";
	private const string levelsLoaded = "LevelsLoaded";
	private const string timePlayed = "TimePlayed";
	private const string displayCount = "DisplayCount";

	// Time Milestones
	static string timeMilestone_tag = "TimeMilestone";
	/// <summary>
	/// These are private static fields rather than consts, but nothing in the class assigns them
	/// again, so they act as fixed strings.
	/// </summary>
	static string timeMilestoneReportingEnabled = "TimeMilestoneReportingEnabled";
	static string timePlayedTotal = "TotalTimePlayed";
	static string realTimePlayedTotal = "TotalRealTimePlayed";
	static string totalAppLaunches = "AppLaunches";
	static string totalAppActivations = "AppActivations";
	static string totalTimeAppActive = " AppOpenTime";
	static string totalLevelsLoaded = "TotalLevelsLoaded";

	static string photonNetworkingTag = "PhotonNetworking";
	/// <summary>
	/// A connection kind (photonConnection or photonRoomConnection) combined with an outcome string
	/// forms both the counter key and the action of the networking reporters.
	/// </summary>
	static string photonConnection = "Connection";
	static string photonRoomConnection = "RoomConnection";
	static string connection_attempt = "ConnectionAttempt";
	static string connection_success = "ConnectionSuccess";
	static string connection_failed = "ConnectionFailure";
	static string singlePlayerWait = "PlayerWaiting";
	static string waitSuccess = "SomeoneJoined";
	static string waitFailure = "PlayerLeft";

	static string buttons_tag = "buttons";
	/// <summary>
	/// Button actions; most button reporters send them with a First or Total label, chosen by a
	/// per-button counter.
	/// </summary>
	static string singlePlayer = "SinglePayer";
	static string multiPlayer = "MultiPlayer";
	static string backButton = "BackButton";
	static string quickPlay = "QuickPlay";
	static string customGame = "CustomGame";
	static string joinCustom = "JoinCustomGame";
	static string createCustom = "CreateCustomGame";

	/// <summary>
	/// Sends a single hit whose value is the score. Records go under the high-score category with a
	/// fixed action, and other scores go under the score category with the character name as
	/// action, so per-character splits exist only for non-record scores.
	/// </summary>
	public static void reportScore(string level  ,int score_int, string characterName, bool isRecord){
		// Only the upper bound is checked: 2000001 returns silently, while negative scores pass
		// through.
		if (score_int > maxScoreValue) {
			return;
		}
	
		if(isRecord){
			SendEventHitToGoogleAnalytics(highscore_tag, level, record_tag_action, score_int);
		}
		else{
			SendEventHitToGoogleAnalytics(score_tag, level, characterName, score_int);
		}
	}

	/// <summary>
	/// Sends nothing to Google Analytics and applies no maxScoreValue check; it only gathers total
	/// play time and version from PrefsKeysMain and hands everything to the Unity reporter.
	/// </summary>
	public static void reportScoreAdvanced(string level  ,int score_int, string characterName, bool isRecord, int lastRecord, int TCFinishedThisLevel ){
		UnityAnalyticsController.Instance.reportScore(level, score_int, characterName, isRecord,lastRecord,TCFinishedThisLevel,PrefsKeysMain.getTotalTimePlayed(0f), PrefsKeysMain.getCurrentVersion(100));
	}

	/// <summary>
	/// Has two independent paths, each guarded by GetStarsReportingEnabled with a different
	/// argument. The false-argument path sends a hit whose category depends on the star count, and
	/// the true-argument path passes the count to the Unity reporter together with the selected
	/// character's display name.
	/// </summary>
	public static void reportStarsAchieved(string level, int starsCount, int timeChallengesFinished){
		// Accepts 0 to 3. A count of 0 passes this guard, sends no hit on the first path because
		// no branch matches it, but is still forwarded on the second path.
		if(starsCount > 3 || starsCount < 0){
			return;
		}

		if (PrefsKeysAnalytics.GetStarsReportingEnabled (false)) {
			StaticHelpers.Log("AnalyticsController.reportStars: "+starsCount + " lvl : "+level);
			
			// The value of each hit is the number of finished time challenges, not the star count,
			// which is carried by the category.
			if(starsCount == 1){
				SendEventHitToGoogleAnalytics(starsAchieved1, level, stars_tag, timeChallengesFinished); 
			}
			else if(starsCount == 2){
				SendEventHitToGoogleAnalytics(starsAchieved2, level, stars_tag, timeChallengesFinished); 
			}
			else if(starsCount == 3){
				SendEventHitToGoogleAnalytics(starsAchieved3, level, stars_tag, timeChallengesFinished); 
			}
		}

		if (PrefsKeysAnalytics.GetStarsReportingEnabled (true)) {
			StaticHelpers.Log("AnalyticsController.reportStarsUnity: "+starsCount + " lvl : "+level);
			
			// Falls back to "unknown" when the character list is null or too short: with 3
			// characters and a stored index of 3, Count > 3 fails and the fallback stays.
			string charName = "unknown";
			int charIndex = PrefsKeys.getSelectedStuff(PrefsKeys.StuffType.Character, 0);
			if (MainCharacters.Instance.characters!=null && MainCharacters.Instance.characters.Count > charIndex)
				charName = MainCharacters.Instance.characters [charIndex].displayName;
			UnityAnalyticsController.Instance.reportStarsAchieved(level, starsCount,timeChallengesFinished,charName,PrefsKeysMain.getCurrentVersion(1000),PrefsKeysMain.getFirstVersion());
		}
	}

	/// <summary>
	/// Runs only when scene reporting is enabled. The counter key joins the behaviour tag,
	/// sceneLaunched and the scene name, so the First hit fires at most once per scene name, while
	/// the Total hit fires on every call.
	/// </summary>
	public static void reportSceneLaunched(string sceneName){

		if (PrefsKeysAnalytics.GetSceneReportingEnabled (false)) {
			StaticHelpers.Log ("AnalyticsController.reportScene: " + sceneName);
		    if(PrefsKeysAnalytics.addEventsReported(behaviour_tag+sceneLaunched+sceneName
		                                            ,1) == 1){
				StaticHelpers.Log ("AnalyticsController.reportSceneFirst: " + sceneName);
				SendEventHitToGoogleAnalytics(behaviour_tag, sceneLaunched, sceneName+launchedFirst, 1); 
			}

			SendEventHitToGoogleAnalytics(behaviour_tag, sceneLaunched, sceneName+launchedTotal, 1);  
		}
	}

	/// <summary>
	/// Feeds two reporters from two separate counters. The Unity path uses a key prefixed
	/// "unitygameflow" and the Google Analytics path a key prefixed with the gameflow tag, so each
	/// path decides first-launch on its own count, and one path being disabled does not affect the
	/// other's counting.
	/// </summary>
	public static void reportLevelLaunched(string levelName, int value =1){
		Debug.Log("Report Level Launched");
		if(PrefsKeysAnalytics.GetGameflowReportingEnabled (true)){
			Debug.Log("Report Level Launched TRUE");
			bool first =false;

			// With value 5, the first call returns 5, which equals value, so first becomes true; a
			// later call returning 10 leaves it false.
			if(PrefsKeysAnalytics.addEventsReported(
				"unitygameflow"+levelName+"_launchedTotal", value ) == value){
				first=true;
			}

			// Flag order is launched, TC started, TC finished, then first; a level launch sets
			// only the first of the three flags.
			UnityAnalyticsController.Instance.reportLevelGameflow(levelName,true,false,false, first,value,PrefsKeysMain.getTotalTimePlayed(0f), PrefsKeysMain.getCurrentVersion(1000),PrefsKeysMain.getFirstVersion());
		}

		if (PrefsKeysAnalytics.GetGameflowReportingEnabled (false)) {
			StaticHelpers.Log ("AnalyticsController.reportLevelLaunched: " + levelName + " val: " + value);
			if(PrefsKeysAnalytics.addEventsReported(
				gameflow+levelName+"_launchedTotal", value ) == value){
				StaticHelpers.Log ("AnalyticsController.reportLevelLaunchedFirst: " + levelName);
				// The First hit always carries 1, whereas the Total hit below carries the full
				// value passed in.
				SendEventHitToGoogleAnalytics(gameflow, levelName, lvlLaunchedFirst, 1); 
			}

			SendEventHitToGoogleAnalytics(gameflow, levelName, lvlLaunchedTotal, value);
		}
	}

	/// <summary>
	/// Mirrors reportLevelLaunched for time challenges. isFinished picks either the started or the
	/// finished suffix for both the counter key and the actions, so starts and finishes keep
	/// separate first-time counts per level and per path.
	/// </summary>
	public static void reportTimeChallenge(string levelName, bool isFinished, int value =1){

		if(PrefsKeysAnalytics.GetGameflowReportingEnabled (true)){
			bool first = false;
				if(PrefsKeysAnalytics.addEventsReported(
					"unitygameflow"+levelName+(isFinished?lvlTCFinishedTotal:lvlTCStartedTotal), value
						) == value){
					first = true;
				}
			
			// Launched is false here, and exactly one of started or finished is true, chosen by
			// isFinished.
			UnityAnalyticsController.Instance.reportLevelGameflow(levelName,false,!isFinished,isFinished, first,value,PrefsKeysMain.getTotalTimePlayed(0f), PrefsKeysMain.getCurrentVersion(1000),PrefsKeysMain.getFirstVersion());
		}

		if (PrefsKeysAnalytics.GetGameflowReportingEnabled (false)) {
			StaticHelpers.Log ("AnalyticsController.reportTC: " + levelName +" finished: "+isFinished);
			
			if(isFinished){
				if(PrefsKeysAnalytics.addEventsReported(
					gameflow+levelName+lvlTCFinishedTotal, value
						) == value){
					StaticHelpers.Log ("AnalyticsController.reportTCFirst: " + levelName+" finished: "+true);
					SendEventHitToGoogleAnalytics(gameflow, levelName, lvlTCFinishedFirst, 1); 
				}
				SendEventHitToGoogleAnalytics(gameflow, levelName, lvlTCFinishedTotal, value); 
			}
			else{
				if(PrefsKeysAnalytics.addEventsReported(
					gameflow+levelName+lvlTCStartedTotal, value
						) == value){
					StaticHelpers.Log ("AnalyticsController.reportTCFirst: " + levelName+" finished: "+false);
					SendEventHitToGoogleAnalytics(gameflow, levelName, lvlTCStartedFirst, 1); 
				}
				SendEventHitToGoogleAnalytics(gameflow, levelName, lvlTCStartedTotal, value); 
			}
		}
	}
	
	/// <summary>
	/// Like the other social reporters, the counter key has no scene in it, so the First hit fires
	/// once for the whole app, labelled with whichever scene the first click came from.
	/// </summary>
	public static void reportTwitterShareClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+twitterShareClickedTotal
				                                            ,1
			                                            ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, twitterShareClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, twitterShareClickedTotal, sceneName, 1);  
	}

	/// <summary>
	/// Same First/Total pattern, with debug logging of the scene and of the first click.
	/// </summary>
	public static void reportTwitterClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		StaticHelpers.Log ("AnalyticsController.twitterClicked: " + sceneName);
		if(PrefsKeysAnalytics.addEventsReported(social_tag+twitterClickedCnt
		                                            ,1
				                                   ) == 1){
			StaticHelpers.Log ("AnalyticsController.twitterClickedFirst: " + sceneName);
			SendEventHitToGoogleAnalytics(social_tag, twitterClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, twitterClickedCnt, sceneName, 1);  
	}

	/// <summary>
	/// Returns early unless social reporting is on; the counter is only added to when that flag is
	/// set, so clicks made while the flag is off are not counted toward the first click.
	/// </summary>
	public static void reportFacebookClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+facebookClickedCnt
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, facebookClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, facebookClickedCnt, sceneName, 1);  
	}

	/// <summary>
	/// Same pattern for the more-games button, counted under its own key.
	/// </summary>
	public static void reportMoregamesClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+moregamesClickedCnt
		                                                ,1
				                                      ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, moregamesClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, moregamesClickedCnt, sceneName, 1);  
	}
	
	/// <summary>
	/// Same pattern for the buy-full button, counted under its own key.
	/// </summary>
	public static void reportBuyFullClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+buyFullClickedCnt
		                                                ,1
				                                      ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, buyFullClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, buyFullClickedCnt, sceneName, 1);  
	}
	
	/// <summary>
	/// Counts share clicks separately from the success and reward steps below, so the three can be
	/// compared as a funnel.
	/// </summary>
	public static void reportFacebookShareClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+facebookShareClickedTotal
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, facebookShareClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, facebookShareClickedTotal, sceneName, 1);  
	}
	
	/// <summary>
	/// Same pattern; counted separately from share clicks.
	/// </summary>
	public static void reportFacebookShareSuccess(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+facebookShareSuccessTotal
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, facebookShareSuccessFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, facebookShareSuccessTotal, sceneName, 1);  
	}

	/// <summary>
	/// Same pattern; counted separately from share clicks and successes.
	/// </summary>
	public static void reportFacebookShareRewarded(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}
		
		if(PrefsKeysAnalytics.addEventsReported(social_tag+facebookShareRewardedTotal
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, facebookShareRewardedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, facebookShareRewardedTotal, sceneName, 1);  
	}
	
	/// <summary>
	/// Same pattern for the recording button.
	/// </summary>
	public static void reportEveryplayButtonClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+everyplayButtonClickedTotal
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, everyplayButtonClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, everyplayButtonClickedTotal, sceneName, 1);  
	}

	/// <summary>
	/// Gated by the leaderboards flag rather than the social flag, and counted under the
	/// LeaderboardsAndMore prefix.
	/// </summary>
	public static void reportLeaderboardsButtonClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetLeaderboardsReportingEnabled(false)) {return;}
		
		if(PrefsKeysAnalytics.addEventsReported(LeaderboardsAndMore+leaderboardsClickedCnt
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(LeaderboardsAndMore, leaderboardsClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(LeaderboardsAndMore, leaderboardsClickedCnt, sceneName, 1);  
	}

	/// <summary>
	/// Same as the click reporter, but with its own counter and actions for the authenticated case.
	/// </summary>
	public static void reportLeaderboardsButtonAuthed(string sceneName){
		if (!PrefsKeysAnalytics.GetLeaderboardsReportingEnabled(false)) {return;}
		
		if(PrefsKeysAnalytics.addEventsReported(LeaderboardsAndMore+leaderboardsAuthedCnt
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(LeaderboardsAndMore, leaderboardsAuthedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(LeaderboardsAndMore, leaderboardsAuthedCnt, sceneName, 1);  
	}
	
	/// <summary>
	/// Gated by the social flag and counted under its own key.
	/// </summary>
	public static void reportEveryplayReplayClicked(string sceneName){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled(false)) {return;}

		if(PrefsKeysAnalytics.addEventsReported(social_tag+everyplayReplayClickedTotal
		                                                ,1
				                                       ) == 1){
			SendEventHitToGoogleAnalytics(social_tag, everyplayReplayClickedFirst, sceneName, 1); 
		}
		
		SendEventHitToGoogleAnalytics(social_tag, everyplayReplayClickedTotal, sceneName, 1);  
	}

	/// <summary>
	/// Gated by the social flag. Unlike the other social reporters, the counter key includes both
	/// level and interaction ID, so the First hit fires once per level and interaction pair. For
	/// interaction "door" on level "L1", the labels are "door_launchedFirst" and
	/// "door_launchedTotal".
	/// </summary>
	public static void reportInteractionCompleted(string interactionID, string level){
		if (!PrefsKeysAnalytics.GetSocialReportingEnabled (false)) {
			return;
		}

		if (PrefsKeysAnalytics.addEventsReported (interaction_tag
				+ level+ interactionID
			, 1) == 1) {
			SendEventHitToGoogleAnalytics(interaction_tag, level, interactionID+lvlLaunchedFirst, 1); 
		}
		SendEventHitToGoogleAnalytics(interaction_tag,
		                                          level, 
		                                          interactionID+lvlLaunchedTotal,
		                                              1);
	}

	/// <summary>
	/// Sends a social hit straight through the client with the user id passed twice, with no flag
	/// check and no counter.
	/// </summary>
	public static void reportFacebookTry(string facebook_userid){
			GoogleAnalytics.Client.SendSocialHit(facebook_link_post_tag, facebook_userid, facebook_userid);

	}

	/// <summary>
	/// Always reports the purchase, both to the Unity reporter with purchase history from
	/// PrefsKeysMain and as a buyItem hit. It then sends extra hits when
	/// getPurchaseMadeSinceLastInapp(true) reads false. Nothing in this method writes that flag.
	/// </summary>
	public static void reportBuy(string category, string item_name){
		UnityAnalyticsController.Instance.reportBuy( category, item_name, PrefsKeysMain.getPurchaseMadeSinceLastInapp(false),
                                    PrefsKeysMain.getLastInappValue(0f),
                                    PrefsKeysMain.getInapsBought(0),
                                    PrefsKeysMain.getInapsValue(0f),
                                    PrefsKeysMain.getTotalTimePlayed(0f),
                                    PrefsKeysMain.getCurrentVersion(1000),PrefsKeysMain.getFirstVersion());
		SendEventHitToGoogleAnalytics(buy_tag, category, item_name, 1);
		
		

		if (!PrefsKeysMain.getPurchaseMadeSinceLastInapp(true)) {

			string tag = buy_after_inapp_tag;

			float totalTimePlayed = PrefsKeysMain.getTotalTimePlayed(0);

			// After exactly one in-app purchase the tag becomes FirstBuyAfterFirstInapp and the
			// spend hits are skipped. With any other count, the total and last in-app amounts are
			// sent first under FirstBuyAfterInapp.
			if (PrefsKeysMain.getInapsBought(0) == 1) {
				tag = buy_after_first_inapp_tag;
			} else {
				// RoundToInt rounds halves to even, so a total of 2.5 is sent as 2 and 3.5 as 4,
				// and amounts below 0.5 appear as 0.
				SendEventHitToGoogleAnalytics(tag, category, item_name + total_inaps_values, Mathf.RoundToInt(PrefsKeysMain.getInapsValue(0)));
				SendEventHitToGoogleAnalytics(tag, category, item_name + last_inap_value, Mathf.RoundToInt(PrefsKeysMain.getLastInappValue(0)));
			}

			SendEventHitToGoogleAnalytics(tag, category, item_name, 1);
			
			// These two hits go out under either tag and carry lifetime gems collected and play
			// time rounded to whole units.
			SendEventHitToGoogleAnalytics(tag, category, item_name +first_inapp_gems_collected, PrefsKeysMain.getTotalGemsCollected());
			SendEventHitToGoogleAnalytics(tag, category, item_name +first_inapp_time_played, Mathf.RoundToInt(PrefsKeysMain.getTotalTimePlayed(0)));
		}
	}

	/// <summary>
	/// Sends a snapshot of progress at the moment of the first in-app purchase, gated by the
	/// first-inaps flag. Each metric goes as its own hit, because a hit carries only one value.
	/// </summary>
	public static void reportFirstInapp(string inapp_name){
		if (!PrefsKeysAnalytics.GetFirstInapsReportingEnabled(false)) {return;}

		SendEventHitToGoogleAnalytics(first_inapp, inapp_name, first_inapp_gems_collected, PrefsKeysMain.getTotalGemsCollected(0));
		SendEventHitToGoogleAnalytics(first_inapp, inapp_name, first_inapp_gems_owned, PrefsKeysMain.getGems(0));
		SendEventHitToGoogleAnalytics(first_inapp, inapp_name, first_inapp_levels_launched, PrefsKeysMain.getLevelsLoaded(0));
		// This hit breaks the pattern: the action is the fixed "scene" string and the label is the
		// loaded level name, so it is not tied to the in-app item.
		SendEventHitToGoogleAnalytics(first_inapp, first_inapp_scene, Application.loadedLevelName, 1);
		SendEventHitToGoogleAnalytics(first_inapp, inapp_name, first_inapp_tc_finished, PrefsKeys.getTimeChallengesFinished(0));

		// FloorToInt drops the fraction, so 59.9 becomes 59. A total below 1 floors to 0, and the
		// time hit below is then skipped.
		int time = Mathf.FloorToInt(PrefsKeysMain.getTotalTimePlayed(0));

		
		if (time > 0) {
			SendEventHitToGoogleAnalytics(first_inapp, inapp_name, first_inapp_time_played, time);
		}
	}

	/// <summary>
	/// Uses two prices. The float price goes to the Unity reporter, and the int inapp_price becomes
	/// the value of the hit. The Unity reporter also gets Application.loadedLevelName, while the
	/// hit uses the sceneName argument.
	/// </summary>
	public static void reportInapp(string item_name, int inapp_price, string sceneName, float price){

		UnityAnalyticsController.Instance.reportInapp(Application.loadedLevelName,price,PrefsKeysMain.getInapsBought(0),
		                                              PrefsKeysMain.getInapsValue(0f),
		                                              PrefsKeysMain.getTotalTimePlayed(0f),
		                                              PrefsKeysMain.getCurrentVersion(1000),PrefsKeysMain.getFirstVersion());
		SendEventHitToGoogleAnalytics(in_app_tag, sceneName, item_name, inapp_price); 
	}
	
	/// <summary>
	/// Reads the old flag before overwriting it. The "enabled" hit goes out only when the stored
	/// flag read false beforehand, and the outcome does not depend on the value being written.
	/// </summary>
	public static void enableSocialReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableSocial: "+enabled);

		// Must come before SetSocialReportingEnabled; read afterwards, it would return the new
		// value and change when the hit fires.
		bool wasEnabled = PrefsKeysAnalytics.GetSocialReportingEnabled (false);
		PrefsKeysAnalytics.SetSocialReportingEnabled (enabled);

		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(social_tag, socialReportingEnabled, socialReportingEnabled, 1); 
		}
	}
	
	/// <summary>
	/// Same read-then-write pattern for the gameflow flag; its hit goes under the behaviour
	/// category.
	/// </summary>
	public static void enableGameflowReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableGameflow: "+enabled);

		bool wasEnabled = PrefsKeysAnalytics.GetGameflowReportingEnabled (false);
		PrefsKeysAnalytics.SetGameflowReportingEnabled (enabled);

		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(behaviour_tag, gameflow, gameflowReportingEnabled, 1); 
		}

	}
	
	/// <summary>
	/// Same pattern for the scene flag.
	/// </summary>
	public static void enableSceneReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableScene: "+enabled);

		bool wasEnabled = PrefsKeysAnalytics.GetSceneReportingEnabled (false);
		PrefsKeysAnalytics.SetSceneReportingEnabled (enabled);
		
		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(behaviour_tag, sceneLaunched, sceneReportingEnabled, 1); 
		}
	}
	
	/// <summary>
	/// Same pattern for the stars flag, using the flag name as category, action and label.
	/// </summary>
	public static void enableStarsReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableStars: "+enabled);

		bool wasEnabled = PrefsKeysAnalytics.GetStarsReportingEnabled (false);

		PrefsKeysAnalytics.SetStarsReportingEnabled (enabled);

		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(starsReportingEnabled, starsReportingEnabled, starsReportingEnabled, 1); 
		}
	}
	
	/// <summary>
	/// Same pattern for the leaderboards flag.
	/// </summary>
	public static void enableLeaderboardsReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableLeaderboards: "+enabled);
		
		bool wasEnabled = PrefsKeysAnalytics.GetLeaderboardsReportingEnabled (false);

		PrefsKeysAnalytics.SetLeaderboardsReportingEnabled (enabled);

		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(leaderboardsReportingEnabled, leaderboardsReportingEnabled, leaderboardsReportingEnabled, 1); 
		}
	}
	
	/// <summary>
	/// Same pattern for the first-inaps flag.
	/// </summary>
	public static void enableFirstInapsReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableFirstInapp: "+enabled);
		
		bool wasEnabled = PrefsKeysAnalytics.GetFirstInapsReportingEnabled (false);
		PrefsKeysAnalytics.SetFirstInapsReportingEnabled (enabled);

		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(firstInapsReportingEnabled, firstInapsReportingEnabled, firstInapsReportingEnabled, 1); 
		}
	}
	
	/// <summary>
	/// Same pattern for the behaviour flag.
	/// </summary>
	public static void enableBehaviourReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableBehaviour: "+enabled);

		bool wasEnabled = PrefsKeysAnalytics.GetBehaviourReportingEnabled (false);

		PrefsKeysAnalytics.SetBehaviourReportingEnabled (enabled);

		if(!wasEnabled){
			SendEventHitToGoogleAnalytics(behaviourReportingEnabled, behaviourReportingEnabled, behaviourReportingEnabled, 1); 
		}
	}
	
	/// <summary>
	/// Works on the flags read with the true argument, which are the ones the Unity paths check. It
	/// only turns flags on and never turns a requested-off flag off. It then tells the Unity
	/// reporter which flags changed, by passing for each one whether it was requested and was not
	/// set before.
	/// </summary>
	public static void enableReporting(bool gameflow, bool behaviour, bool scenes, bool stars, bool leaderboards, bool firstinaps){
		
		// All six are read before any Set call, so each changed flag is judged against its state
		// at entry.
		bool was_behaviour = PrefsKeysAnalytics.GetBehaviourReportingEnabled (true);
		bool was_gameflow = PrefsKeysAnalytics.GetGameflowReportingEnabled (true);
		bool was_scenes = PrefsKeysAnalytics.GetSceneReportingEnabled (true);
		bool was_stars = PrefsKeysAnalytics.GetStarsReportingEnabled (true);
		bool was_leaderboards = PrefsKeysAnalytics.GetLeaderboardsReportingEnabled (true);
		bool was_firstInaps= PrefsKeysAnalytics.GetFirstInapsReportingEnabled (true);

		// Re-enable reporting if its required but was disabled
		if(gameflow && !was_gameflow){
			PrefsKeysAnalytics.SetGameflowReportingEnabled(true, true);
		}

		if(behaviour && !was_behaviour){
			PrefsKeysAnalytics.SetBehaviourReportingEnabled(true, true);
		}

		if(scenes && !was_scenes){
			PrefsKeysAnalytics.SetSceneReportingEnabled(true, true);
		}
		
		if(stars && !was_stars){
			PrefsKeysAnalytics.SetStarsReportingEnabled(true, true);
		}
		
		if(leaderboards && !was_leaderboards){
			PrefsKeysAnalytics.SetLeaderboardsReportingEnabled(true, true);
		}
		
		if(firstinaps && !was_firstInaps){
			PrefsKeysAnalytics.SetFirstInapsReportingEnabled(true, true);
		}

		// Send reporting events this would have else only been send by 
		// appLaunch reporting enabled events when reporting was disabled at startup
		
		UnityAnalyticsController.Instance.sendReportingEnabled(gameflow && !was_gameflow, behaviour && !was_behaviour, scenes && !was_scenes, 
		                                   stars && !was_stars, leaderboards && !was_leaderboards, firstinaps && !was_firstInaps, PrefsKeysMain.getCurrentVersion(1000), PrefsKeysMain.getFirstVersion());
	}

	/// <summary>
	/// Keeps two counters: one across all versions and one keyed with the version number. If
	/// getCurrentVersion(1000) returns 12, the second key ends in "startedTotal12" and its actions
	/// are "startedFirst12" and "startedTotal12", so first starts can be told apart per version.
	/// </summary>
	public static void reportBundleDownloadStarted(){
		string version = (PrefsKeysMain.getCurrentVersion(1000)).ToString();
		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_started_total
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_started_first, version, 1); 
		}
		
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_started_total, version, 1); 

		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_started_total+version
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_started_first+version, version, 1); 
		}
		//produce versioning and first/total version of the value
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_started_total+version, version, 1);
	}

	/// <summary>
	/// Converts seconds to whole milliseconds: 2.3456 s gives FloorToInt(2345.6) = 2345. The
	/// all-version hits are labelled with the version and the per-version hits with sourceName, and
	/// all four carry the time.
	/// </summary>
	public static void reportBundleDownloadCompleted(float timeInSeconds, string sourceName){
		Debug.Log ("Report Download Completed : "+ sourceName+ " in time : "+timeInSeconds);
		int time = Mathf.FloorToInt (timeInSeconds * 1000);
		string version = (PrefsKeysMain.getCurrentVersion(1000)).ToString();
		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_completed_total
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_completed_first, version, time); 
		}
		
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_completed_total, version, time); 

		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_completed_total+version
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_completed_first+version, sourceName, time); 
		}
		//produce versioning and first/total version of the value
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_completed_total+version, sourceName, time); 
	}

	/// <summary>
	/// Sends paired time and progress hits at both the all-version and the per-version level. The
	/// per-version hits also carry the url as a label with value 1, which is "-" when the caller
	/// passes none.
	/// </summary>
	public static void reportBundleDownloadAppQuit(float timeInSeconds, int progress, string url = "-"){
		int time = Mathf.FloorToInt (timeInSeconds * 1000);
		string version = (PrefsKeysMain.getCurrentVersion(1000)).ToString();
		Debug.Log ("Report Download Aborted : "+ url+ " in time : "+timeInSeconds + "progress: "+ progress);
		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_app_quit_total
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_first, version, time); 
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_first+bundle_app_quit_total_progress, version, progress); 
		}
		
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_total, version, time); 
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_total+bundle_app_quit_total_progress, version, progress); 
		
		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_app_quit_total+version
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_first+version,version, time); 
			// The same per-version First action is sent twice, once labelled with the version and
			// carrying time, and once labelled with the url.
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_first+version,url, 1); 
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_first+bundle_app_quit_total_progress+version, version, progress); 
		}
		//produce versioning and first/total version of the value
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_total+version, version, time); 
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_total+version,url, 1); 
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_quit_total+bundle_app_quit_total_progress+version, version, progress); 
	}
	
	/// <summary>
	/// Mirrors reportBundleDownloadAppQuit without a url. Progress actions reuse the quit
	/// "_progress" suffix, so they read as "reopenedAppFirst_progress" and similar.
	/// </summary>
	public static void reportBundleDownloadAppResume(float timeInSeconds, int progress){
		string version = (PrefsKeysMain.getCurrentVersion(1000)).ToString();
		
		int time = Mathf.FloorToInt (timeInSeconds * 1000);
		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_app_resume_total
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_first, version, time); 
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_first+bundle_app_quit_total_progress, version, progress); 
		}
		
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_total, version, time); 
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_total+bundle_app_quit_total_progress, version, progress); 

		if(PrefsKeysAnalytics.addEventsReported(bundle_tag+bundle_app_resume_total+version
		                                        ,1
		                                        ) == 1){
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_first+version, version, time); 
			SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_first+bundle_app_quit_total_progress+version, version, progress); 
		}
		//produce versioning and first/total version of the value
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_total+version, version, time); 
		SendEventHitToGoogleAnalytics(bundle_tag, bundle_app_resume_total+bundle_app_quit_total_progress+version, version, progress); 
	}

	/// <summary>
	/// The counter key ends in "Total", and a return of 1 sends the First hit. Every call then
	/// sends the Total hit, with the current version as label.
	/// </summary>
	public static void reportBrainCloudAuthenticateTry(){
		if (PrefsKeysAnalytics.addEventsReported (brainCloudTag+brainCloud_try_authenticate + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (brainCloudTag, brainCloud_try_authenticate + first, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
				
		} 
			SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_try_authenticate + total, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
	}

	/// <summary>
	/// Same First/Total pattern for successful authentication.
	/// </summary>
	public static void reportBrainCloudAuthenticateSuccess(){
		if (PrefsKeysAnalytics.addEventsReported (brainCloudTag + brainCloud_success_authenticate + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (brainCloudTag, brainCloud_success_authenticate + first, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
			
		} 
		SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_success_authenticate + total, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
	}
	
	/// <summary>
	/// Adds a third hit whose action carries the status code, so a status of 403 yields action
	/// "BCErrorAuthenticate403" and errors can be split by code.
	/// </summary>
	public static void reportBrainCloudAuthenticateError(int status){
		if (PrefsKeysAnalytics.addEventsReported (brainCloudTag + brainCloud_error_authenticate + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (brainCloudTag, brainCloud_error_authenticate + first, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
					} 
		SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_error_authenticate + total, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);

		SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_error_authenticate + status.ToString(), PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
	}

	/// <summary>
	/// Same First/Total pattern for property-read attempts.
	/// </summary>
	public static void reportBrainCloudReadPropertiesTry(){
		if (PrefsKeysAnalytics.addEventsReported (brainCloudTag+brainCloud_try_ReadProperties + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (brainCloudTag, brainCloud_try_ReadProperties + first, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
				
		} 
		SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_try_ReadProperties + total, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
	}
	
	/// <summary>
	/// Same pattern for successful property reads.
	/// </summary>
	public static void reportBrainCloudReadPropertiesSuccess(){
		if (PrefsKeysAnalytics.addEventsReported (brainCloudTag + brainCloud_success_ReadProperties + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (brainCloudTag, brainCloud_success_ReadProperties + first, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
			
		} 
			SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_success_ReadProperties + total, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
	}
	
	/// <summary>
	/// Same pattern for failed property reads; unlike the authenticate error, no status is
	/// reported.
	/// </summary>
	public static void reportBrainCloudReadPropertiesError(){
		if (PrefsKeysAnalytics.addEventsReported (brainCloudTag + brainCloud_error_ReadProperties + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (brainCloudTag, brainCloud_error_ReadProperties + first, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
			
		} 
		SendEventHitToGoogleAnalytics(brainCloudTag, brainCloud_error_ReadProperties + total, PrefsKeysMain.getCurrentVersion(1000).ToString(), 1);
	}

	/// <summary>
	/// Builds the action from isInterstitial and clicked, so this method can also report
	/// interstitial events, but always under the banner category. Each label goes in its own hit,
	/// because a hit carries only one label; the last hit in each group is labelled "Total" and
	/// acts as a plain count.
	/// </summary>
	public static void reportInHouseAdBanner (string adID, string gameName, bool clicked, bool isInterstitial, string texName = "unknown", string eventName = "NONE"){
		string eventType = string.Empty;
		if (isInterstitial) {
			eventType += clicked?in_house_ads_interstitial_clicked:in_house_ads_interstitial_displayed;
		} else  {
			eventType += clicked?in_house_ads_banner_clicked:in_house_ads_banner_displayed;
		}

		// A null, empty or "NONE" event name falls back to the loaded level name, so the first
		// label is never empty.
		if (eventName == null || eventName == "NONE" || eventName == string.Empty) {
			eventName = Application.loadedLevelName;
		}

		// The counter key includes the event type, so displays and clicks each get their own First
		// hits.
		if (PrefsKeysAnalytics.addEventsReported (in_house_ads_banner_tag + eventType + total, 1
		                                          ) == 1) {
			SendEventHitToGoogleAnalytics (in_house_ads_banner_tag, eventType + first, eventName, 1); 
			SendEventHitToGoogleAnalytics (in_house_ads_banner_tag, eventType + first, texName, 1);
			SendEventHitToGoogleAnalytics (in_house_ads_banner_tag, eventType + first, gameName, 1);
			SendEventHitToGoogleAnalytics (in_house_ads_banner_tag, eventType + first, adID, 1);
			SendEventHitToGoogleAnalytics (in_house_ads_banner_tag, eventType + first, total, 1);
			
		} 
		SendEventHitToGoogleAnalytics(in_house_ads_banner_tag, eventType + total, eventName, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_banner_tag,  eventType + total, texName, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_banner_tag,  eventType + total, gameName, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_banner_tag,  eventType + total, adID, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_banner_tag, eventType + total, total, 1);
	}
	
	
	/// <summary>
	/// Same as reportInHouseAdBanner, but under the interstitial category and with the event type
	/// chosen by clicked alone.
	/// </summary>
	public static void reportInHouseAdInterstitial (string adID, string gameName, bool clicked, string texNameInterstitial = "unknown", string eventName = "NONE"){
		string eventType =  clicked?in_house_ads_interstitial_clicked:in_house_ads_interstitial_displayed;
		if (eventName == null || eventName == "NONE" || eventName == string.Empty) {
			eventName = Application.loadedLevelName;
		}
		string texName = texNameInterstitial;
		if (PrefsKeysAnalytics.addEventsReported (in_house_ads_interstitial_tag + eventType + total, 1
			) == 1) {
			SendEventHitToGoogleAnalytics (in_house_ads_interstitial_tag, eventType + first, eventName, 1); 
			SendEventHitToGoogleAnalytics (in_house_ads_interstitial_tag, eventType + first, texName, 1);
			SendEventHitToGoogleAnalytics (in_house_ads_interstitial_tag, eventType + first, gameName, 1);
			SendEventHitToGoogleAnalytics (in_house_ads_interstitial_tag, eventType + first, adID, 1);
			SendEventHitToGoogleAnalytics (in_house_ads_interstitial_tag, eventType + first, total, 1);
			 
		} 
		SendEventHitToGoogleAnalytics(in_house_ads_interstitial_tag, eventType + total, eventName, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_interstitial_tag,  eventType + total, texName, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_interstitial_tag,  eventType + total, gameName, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_interstitial_tag,  eventType + total, adID, 1);
		SendEventHitToGoogleAnalytics(in_house_ads_interstitial_tag, eventType + total, total, 1);
	}
	
	/// <summary>
	/// Attempt, success and failure of loading ad data are plain counts with the ad ID as label; no
	/// counter or First hit is involved.
	/// </summary>
	public static void reportInHouseAdLoadAdDataAttempt(string adID){
		SendEventHitToGoogleAnalytics(in_house_ads_connection_tag, in_house_ads_load_ad_data+attempted, adID, 1);
	}

	public static void reportInHouseAdLoadAdDataSuccess(string adID){
		SendEventHitToGoogleAnalytics(in_house_ads_connection_tag, in_house_ads_load_ad_data+succeeded, adID, 1);
	}
	
	public static void reportInHouseAdLoadAdDataFailure(string adID){
		SendEventHitToGoogleAnalytics(in_house_ads_connection_tag, in_house_ads_load_ad_data+failed, adID, 1);
	}

	/// <summary>
	/// Joins graphic name and ad ID into one label, so graphic "splash" for ad "7" gives
	/// "splash_id_7".
	/// </summary>
	public static void reportInHouseAdLoadGraphicsAttempt(string adID, string graphicName){
		SendEventHitToGoogleAnalytics(in_house_ads_connection_tag, in_house_ads_load_graphic+attempted,graphicName+"_id_"+adID , 1);
	}
	
	public static void reportInHouseAdLoadGraphicsSuccess(string adID, string graphicName){
		SendEventHitToGoogleAnalytics(in_house_ads_connection_tag, in_house_ads_load_graphic+succeeded, graphicName+"_id_"+adID, 1);
	}
	
	public static void reportInHouseAdLoadGraphicsFailure(string adID, string graphicName){
		
		SendEventHitToGoogleAnalytics(in_house_ads_connection_tag, in_house_ads_load_graphic+failed, graphicName+"_id_"+adID, 1);
	}
	
	/// <summary>
	/// Sends four hits with the same action, chosen by clicked. The labels are the display count as
	/// text, the current level, then "LevelsLoaded" and "TimePlayed" with those totals as values;
	/// play time is floored to whole units.
	/// </summary>
	public static void reportRater(bool clicked, int displayCount){
		  SendEventHitToGoogleAnalytics(raterTag, clicked?raterYesClicked:raterDisplayed, displayCount.ToString(), 1);
		  SendEventHitToGoogleAnalytics(raterTag, clicked?raterYesClicked:raterDisplayed, Application.loadedLevelName, 1);
		  SendEventHitToGoogleAnalytics(raterTag, clicked?raterYesClicked:raterDisplayed, levelsLoaded, PrefsKeysMain.getLevelsLoaded(0));
		  SendEventHitToGoogleAnalytics(raterTag, clicked?raterYesClicked:raterDisplayed, timePlayed, Mathf.FloorToInt(PrefsKeysMain.getTotalTimePlayed(0)));
	}


	/// <summary>
	/// Most hits in this class pass through this helper. When no label or value is given, it sends
	/// an empty label and -1.
	/// </summary>
	public static void SendEventHitToGoogleAnalytics(string category, string action, string label = "", int val  = -1)
	{
		GoogleAnalytics.Client.SendEventHit(category, action, label, val);
	}

	/// <summary>
	/// Sends a custom event and throws away the result, which the method below returns.
	/// </summary>
	public static void SendUnityAnalyticsEvent(string customEventName, IDictionary<string, object> eventData)
	{
		SendUnityAnalyticsCustomEvent(customEventName, eventData);
	}

	/// <summary>
	/// Returns the result of the Unity custom-event call so that callers can check whether it was
	/// accepted.
	/// </summary>
	public static UnityEngine.Cloud.Analytics.AnalyticsResult SendUnityAnalyticsCustomEvent(string customEventName, IDictionary<string, object> eventData)
	{
		return  UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(customEventName, eventData);
	}

	/// <summary>
	/// Calls the client directly rather than through SendEventHitToGoogleAnalytics. The counter key
	/// combines connection kind and outcome, so each outcome gets its own First hit; the label is
	/// the outcome joined with First or Total.
	/// </summary>
	public static void reportPhotonConnectionAttempt(){
		if(PrefsKeysAnalytics.addEventsReported(photonNetworkingTag+photonConnection+connection_attempt
		                                                    ,1
				                                           ) == 1){
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonConnection, connection_attempt+first, 1); 
		}
		
		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonConnection, connection_attempt+total, 1);  
	}


	/// <summary>
	/// Same pattern for successful connections.
	/// </summary>
	public static void reportPhotonConnectionSuccess(){
		if(PrefsKeysAnalytics.addEventsReported(photonNetworkingTag+photonConnection+connection_success
		                                                    ,1
				                                           ) == 1){
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonConnection, connection_success+first, 1); 
		}
		
		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonConnection, connection_success+total, 1);  
	}

	/// <summary>
	/// Same pattern for failed connections.
	/// </summary>
	public static void reportPhotonConnectionFailure(){
		if(PrefsKeysAnalytics.addEventsReported(photonNetworkingTag+photonConnection+connection_failed
		                                                    ,1
				                                           ) == 1){
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonConnection, connection_failed+first, 1); 
		}

		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonConnection, connection_failed+total, 1);  
	}



	/// <summary>
	/// Same pattern as the connection reporters, for room connection attempts.
	/// </summary>
	public static void reportPhotonRoomConnectionAttempt(){
		if(PrefsKeysAnalytics.addEventsReported(photonNetworkingTag+photonRoomConnection+connection_attempt
		                                                    ,1
				                                           ) == 1){
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonRoomConnection, connection_attempt+first, 1); 
		}
		
		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonRoomConnection, connection_attempt+total, 1);  
	}

	/// <summary>
	/// Same pattern for successful room connections.
	/// </summary>
	public static void reportPhotonRoomConnectionSuccess(){
		if(PrefsKeysAnalytics.addEventsReported(photonNetworkingTag+photonRoomConnection+connection_success
		                                                    ,1
				                                           ) == 1){
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonRoomConnection, connection_success+first, 1); 
		}
		
		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonRoomConnection, connection_success+total, 1);  
	}
	
	/// <summary>
	/// Same pattern for failed room connections.
	/// </summary>
	public static void reportPhotonRoomConnectionFailure(){
		if(PrefsKeysAnalytics.addEventsReported(photonNetworkingTag+photonRoomConnection+connection_failed
		                                                    ,1
				                                           ) == 1){
		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonRoomConnection, connection_failed+first, 1); 
		}

		GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, photonRoomConnection, connection_failed+total, 1);  
	}

	/// <summary>
	/// Time goes out in whole milliseconds (1.5 s gives 1500), with the label set by whether the
	/// wait ended well.
	/// </summary>
	public static void reportPlayerWait(bool success, float time){
		int timeMs = Mathf.FloorToInt (time * 1000);
		if (success) {
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, singlePlayerWait, waitSuccess, timeMs);

		}else{
			GoogleAnalytics.Client.SendEventHit(photonNetworkingTag, singlePlayerWait, waitFailure, timeMs);
		}
	}

	/// <summary>
	/// Unlike the other enable methods, it sends its hit on every call, with the version as label,
	/// and does not compare against the old flag.
	/// </summary>
	public static void enableTimeMilestoneReporting(bool enabled){
		StaticHelpers.Log("AnalyticsController.enableTimeMilestone: "+enabled);
		
		PrefsKeysAnalytics.SetTimeMilestoneReportingEnabled (enabled);

		int version = PrefsKeysMain.getCurrentVersion();
		string label = version.ToString();
		GoogleAnalytics.Client.SendEventHit(timeMilestone_tag, timeMilestoneReportingEnabled, label, 1);
	}
	
	/// <summary>
	/// Runs only when the milestone flag is set. It sends four hits whose action is the milestone
	/// name, with fixed labels carrying counts from PrefsKeys and PrefsKeysMain.
	/// </summary>
	public static void reportTimeMilestone(int milestoneIndex){
		StaticHelpers.Log ("analytics.reportTimeMilestone");
		if (!PrefsKeysAnalytics.GetTimeMilestoneReportingEnabled ())
						return;
		StaticHelpers.Log ("analytics.reportTimeMilestone PROCEED");
		// The label reads "MultiplayerGamesCompleted", but the value is the count of finished time
		// challenges; the next hit pairs "MultiplayerGamesStarted" with the started count in the
		// same way.
		GoogleAnalytics.Client.SendEventHit (timeMilestone_tag, 
		                                     TimeMilestones.getMilestoneName (milestoneIndex), 
		                                     "MultiplayerGamesCompleted", 
		                                     PrefsKeys.getTimeChallengesFinished ());
		GoogleAnalytics.Client.SendEventHit (timeMilestone_tag, 
		                                     TimeMilestones.getMilestoneName (milestoneIndex), 
		                                     "MultiplayerGamesStarted", 
		                                     PrefsKeys.getTimeChallengesStarted ());

		GoogleAnalytics.Client.SendEventHit (timeMilestone_tag,
		                                     TimeMilestones.getMilestoneName (milestoneIndex),
		                                     "AppLaunches",
												PrefsKeysMain.getLaunchCnt(0));
		GoogleAnalytics.Client.SendEventHit (timeMilestone_tag,
		                                     TimeMilestones.getMilestoneName (milestoneIndex),
		                                     "AppActivations",
												PrefsKeysMain.getTotalAppActiveCnt(0));
	}
	
	/// <summary>
	/// The label is First on the first counted click and Total after that, so each click sends
	/// exactly one hit. The same first-click flag is passed to the Unity reporter.
	/// </summary>
	public static void reportSingleplayerClicked(){
		bool was_first_clicked = (PrefsKeysAnalytics.addEventsReported(buttons_tag+singlePlayer
		                                                    ,1
				                                           ) == 1);
		
		string firstTotal = total;
		if (was_first_clicked) {
			firstTotal = first;
		}
		SendEventHitToGoogleAnalytics(buttons_tag, singlePlayer,firstTotal, 1);
		UnityAnalyticsController.Instance.reportButtonClicked("Singleplayer", was_first_clicked);
	}

	/// <summary>
	/// Same pattern for the multiplayer button, with its own counter key.
	/// </summary>
	public static void reportMultiplayerClicked(){
	bool was_first_clicked = (PrefsKeysAnalytics.addEventsReported(buttons_tag+multiPlayer
	                                                               ,1
	                                                               ) == 1);
		string firstTotal = total;
		if (was_first_clicked) {
			firstTotal = first;
		}
		SendEventHitToGoogleAnalytics(buttons_tag, multiPlayer,firstTotal, 1);
		UnityAnalyticsController.Instance.reportButtonClicked("Multiplayer", was_first_clicked);
	}
	
	/// <summary>
	/// Keeps no counter, so the Unity reporter is always told this is not a first click. The action
	/// names the panel the back press came from, and the label is the current level.
	/// </summary>
	public static void reportBackClicked(bool isCustomPanelOpen){
		string stringValue = backButton + (isCustomPanelOpen?"CustomGame":"MultiplayerScene");
		SendEventHitToGoogleAnalytics(buttons_tag, stringValue,Application.loadedLevelName, 1);
		UnityAnalyticsController.Instance.reportButtonClicked(stringValue, false);
	}

	
	/// <summary>
	/// Same pattern as the single-player reporter, with its own counter.
	/// </summary>
	public static void reportQuickplayClicked(){
		bool was_first_clicked = (PrefsKeysAnalytics.addEventsReported(buttons_tag+quickPlay
		                                                               ,1
		                                                               ) == 1);
		string firstTotal = total;
		if (was_first_clicked) {
			firstTotal = first;
		}
		SendEventHitToGoogleAnalytics(buttons_tag, quickPlay,firstTotal, 1);
		UnityAnalyticsController.Instance.reportButtonClicked(quickPlay, was_first_clicked);
	}

	
	/// <summary>
	/// Same pattern, with its own counter.
	/// </summary>
	public static void reportCustomGameClicked(){
		bool was_first_clicked = (PrefsKeysAnalytics.addEventsReported(buttons_tag+customGame
		                                                               ,1
		                                                               ) == 1);
		string firstTotal = total;
		if (was_first_clicked) {
			firstTotal = first;
		}
		SendEventHitToGoogleAnalytics(buttons_tag, customGame,firstTotal, 1);
		UnityAnalyticsController.Instance.reportButtonClicked(customGame, was_first_clicked);
	}

	/// <summary>
	/// Here First or Total goes into the action, such as "JoinCustomGameFirst", because the label
	/// carries the game name.
	/// </summary>
	public static void reportJoinCustomGameClicked(string gameName){
		bool was_first_clicked = (PrefsKeysAnalytics.addEventsReported(buttons_tag+joinCustom
		                                                               ,1
		                                                               ) == 1);
		string firstTotal = total;
		if (was_first_clicked) {
			firstTotal = first;
		}
		SendEventHitToGoogleAnalytics(buttons_tag, joinCustom+firstTotal, gameName, 1);
		UnityAnalyticsController.Instance.reportButtonClicked(joinCustom, was_first_clicked);
	}

	/// <summary>
	/// Sends four hits under one action, such as "CreateCustomGameTotal": the game name, a plain
	/// "Total" count, privacy and mode. Together they allow splits by each setting.
	/// </summary>
	public static void reportCreateCustomGameClicked(string gameName, bool isPrivate, bool isTimeMode){
		bool was_first_clicked = (PrefsKeysAnalytics.addEventsReported(buttons_tag+createCustom
		                                                               ,1
		                                                               ) == 1);
		string firstTotal = total;
		if (was_first_clicked) {
			firstTotal = first;
		}
		SendEventHitToGoogleAnalytics(buttons_tag, createCustom+firstTotal, gameName, 1);
		SendEventHitToGoogleAnalytics(buttons_tag, createCustom+firstTotal, total, 1);
		SendEventHitToGoogleAnalytics(buttons_tag, createCustom+firstTotal, isPrivate?"Private":"Public", 1);
		SendEventHitToGoogleAnalytics(buttons_tag, createCustom+firstTotal, isTimeMode?"TimeMode":"FreePlay", 1);
		UnityAnalyticsController.Instance.reportCreateCustomGameClicked(createCustom, was_first_clicked, isPrivate, isTimeMode);
		
	}
}
