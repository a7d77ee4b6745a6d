/*
 * Wraps Unity Analytics behind a lazily found or created singleton that survives scene loads and
 * starts the SDK when a component wakes. reportBuy sends an "ItemPurchased" event with purchase
 * totals and app versions. The button methods send an event named after the button, with boolean
 * flags attached.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsController : MonoBehaviour
{
	private static UnityAnalyticsController instance = null;
	/// <summary>
	/// Looks for an existing component in the scene before creating a new GameObject. Either way
	/// the object is kept across scene loads, and its SdkStarted flag is set to false when the
	/// instance is first resolved.
	/// </summary>
	public static UnityAnalyticsController Instance
	{
		get{
			if (instance == null) {
				instance = FindObjectOfType(typeof(UnityAnalyticsController)) as UnityAnalyticsController;
				
				if (instance == null)
				{
					instance = new GameObject("UnityAnalyticsController").AddComponent<UnityAnalyticsController>();
				}
				
				if (instance != null)
				{
					DontDestroyOnLoad(instance.gameObject);
					instance.SdkStarted = false;
				}
			}
			
			return instance;
		}
	}
	
	private bool sdkStarted;
	
	public bool SdkStarted {
		get { 
			return sdkStarted;
		}  
		set { 
			sdkStarted = value; 
		}
	}

	
	private void StartSDK ()
	{
		// The sdkStarted flag guards this call, so a second StartSDK on the same instance does not
		// call UnityAnalytics.StartSDK again.
		if (!sdkStarted) {
			UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_PROJECT_ID");  // Also accepts a second bool argument that enables debug logging
		}
		
		sdkStarted = true;
	}
	
	private void Awake ()
	{
		// Goes through Instance, so the start runs on the shared instance, which can be a
		// different component than this one if one was already found.
		Instance.StartSDK ();
	}
	
	public void sendReportingEnabled (bool gameflow, bool behaviour, bool scenes, bool stars, bool leaderboards, bool firstinaps, int appVersion, int firstAppVersion)
	{
		Debug.Log("<color='lime'>UA.send reporting enabled</color>");
	}
	
	public void reportStarsAchieved (string level, int starsCount, int timeChallengesFinished, string characterName, int appVersion, int firstAppVersion)
	{
	}
	
	//scores
	public void reportScore (string level, int score_int,
			string characterName, bool isRecord, int recordScore, int timeChallengesFinishedInThisLevel, float totalTimePlayed, int appVersion)
	{
	}
	
	///////Level Gameflow
	public void reportLevelGameflow (string level, bool launched, bool tcStarted, bool tcFinished, bool firstTime, int value, float totalTimePlayed, int appVersion, int firstAppVersion)
	{		
	}
	
	public void reportBuy (string category, string name, bool isFirstAfterInap, float lastInappValue, float totalInapsCount, float totalInapsValues, float totalTimePlayed, int appVersion, int firstAppVersion)
	{
		Debug.Log("<color='lime'>UA.send buy</color>");
		// Dictionary.Add throws on a duplicate key, so every key added below must stay distinct.
		Dictionary<string, object> customKeyValue = new Dictionary<string, object> ();
		customKeyValue.Add ("category", category);		
		customKeyValue.Add ("name", name);			
		customKeyValue.Add ("isFirstAfterInapp", isFirstAfterInap);					
		customKeyValue.Add ("totalInapsCount", totalInapsCount);				
		customKeyValue.Add ("totalInapsValues", totalInapsValues);				
		customKeyValue.Add ("lastInappValue", lastInappValue);			
		customKeyValue.Add ("totalTimePlayed", totalTimePlayed);				
		// Versions are sent as strings with a trailing underscore, e.g. 12 becomes "12_".
		customKeyValue.Add ("appVersion", appVersion.ToString () + "_");				
		customKeyValue.Add ("firstAppVersion", firstAppVersion.ToString () + "_");

		UnityAnalytics.CustomEvent ("ItemPurchased", customKeyValue);
	}
	
	public void reportInapp (string sceneName, float price, float totalInapsCount, float totalInapsValues, float totalTimePlayed, int appVersion, int firstAppVersion)
	{
	}
	
	public void reportButtonClicked (string buttonName, bool isFirst = false)
	{
		Dictionary<string, object> customKeyValue = new Dictionary<string, object> ();
		customKeyValue.Add ("isFirst", isFirst);
		
		// The event name is the button name itself, so each button shows up as its own event
		// carrying only the isFirst flag.
		UnityAnalytics.CustomEvent (buttonName, customKeyValue);
	}
	public void reportCreateCustomGameClicked(string buttonName, bool isFirst, bool isPrivate, bool isTimeMode){
		
		Dictionary<string, object> customKeyValue = new Dictionary<string, object> ();
		customKeyValue.Add ("isFirst", isFirst);
		customKeyValue.Add ("isPrivate", isPrivate);
		customKeyValue.Add ("isTimeMode", isTimeMode);
		
		UnityAnalytics.CustomEvent (buttonName, customKeyValue);
	}
	
}
