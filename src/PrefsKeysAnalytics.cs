/*
 * Stores analytics on/off flags and per-event counters as integers through SimpleCrypt, and reads
 * them back as booleans or counts. Each flag key is a prefix plus a fixed name. Most flag methods
 * take an isUnity switch that picks a second prefix, so the same flag is stored separately for two
 * reporting targets. Setters write 1 for true and 0 for false, and getters treat only a stored 1
 * as true.
 */
using UnityEngine;

public static class PrefsKeysAnalytics 
{	
	private static string prefix = "analytics_";
	/// <summary>
	/// Chosen when isUnity is true, e.g. the scene flag for that target lives under
	/// "unityAnalytics_sceneReportingEnabled" instead of "analytics_sceneReportingEnabled".
	/// </summary>
	private static string unity_prefix = "unityAnalytics_";

	private static string socialReporting = "socialReportingEnabled";
	private static string gameflowReporting = "gameflowReportingEnabled";
	private static string behaviourReporting = "behaviourReportingEnabled";
	/// <summary>
	/// The time-milestone getter and setter take no isUnity switch, so this flag is only ever
	/// stored under "analytics_retentionReportingEnabled".
	/// </summary>
	private static string timeMilestoneReporting = "retentionReportingEnabled";
	private static string sceneReporting = "sceneReportingEnabled";
	private static string starsReporting = "starsReportingEnabled";
	private static string leaderboardsReporting = "leaderboardsReportingEnabled";
	private static string firstInapsReporting = "firstInapsReportingEnabled";
	
	public static bool GetTimeMilestoneReportingEnabled ()
	{
		// A missing key reads as the default 0, and any stored value other than 1 also returns
		// false, so the flag is off until it is explicitly enabled.
		if( 
			SimpleCrypt.GetInt (prefix + timeMilestoneReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}
	
	public static void SetTimeMilestoneReportingEnabled (bool enabled)
	{
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt (prefix + timeMilestoneReporting, value);
	}
	
	/// <summary>
	/// The prefix is chosen per call, so a getter sees what a setter wrote only when both are
	/// called with the same isUnity value.
	/// </summary>
	public static bool GetSocialReportingEnabled (bool isUnity = false)
	{
		if( 
			SimpleCrypt.GetInt ((isUnity ?  unity_prefix : prefix) + socialReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}
	
	public static void SetSocialReportingEnabled (bool enabled, bool isUnity = false)
	{
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ? unity_prefix : prefix) + socialReporting, value);
	}
	
	public static bool GetGameflowReportingEnabled (bool isUnity = false)
	{
		// When isUnity is true the stored value is read an extra time just for the log line; the
		// result returned below comes from the second read.
		if( isUnity)
			Debug.Log("<color='blue'>GET GAMEFLOW REPORTING " + SimpleCrypt.GetInt ((isUnity ? unity_prefix : prefix) + gameflowReporting, 0)+"</color>");
		
		if( 
			SimpleCrypt.GetInt ((isUnity ?  unity_prefix : prefix) + gameflowReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}
	
	public static void SetGameflowReportingEnabled (bool enabled, bool isUnity = false)
	{
		if( isUnity)
			Debug.Log("<color='blue'>SET GAMEFLOW REPORTING " + enabled+"</blue>");
	
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ?  unity_prefix : prefix) + gameflowReporting, value);
	}	
	
	public static bool GetSceneReportingEnabled (bool isUnity = false)
	{
		if ( 
			SimpleCrypt.GetInt ( (isUnity ? unity_prefix : prefix) + sceneReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}
	
	public static void SetSceneReportingEnabled (bool enabled, bool isUnity = false)
	{
		int  value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ? unity_prefix : prefix) + sceneReporting, value);
	}		
	
	public static bool GetStarsReportingEnabled (bool isUnity = false)
	{
		if (
			SimpleCrypt.GetInt ((isUnity ? unity_prefix : prefix) + starsReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}
	
	public static void SetStarsReportingEnabled (bool enabled, bool isUnity = false)
	{
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ?  unity_prefix : prefix) + starsReporting, value);
	}		
	
	public static bool GetLeaderboardsReportingEnabled (bool isUnity = false)
	{
		if (
			SimpleCrypt.GetInt ((isUnity ? unity_prefix : prefix) + leaderboardsReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}	
	
	public static void SetFirstInapsReportingEnabled (bool enabled, bool isUnity = false)
	{
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ? unity_prefix : prefix) + firstInapsReporting, value);
	}		
	
	public static bool GetFirstInapsReportingEnabled (bool isUnity = false)
	{
		if (
			SimpleCrypt.GetInt ((isUnity ? unity_prefix : prefix) + firstInapsReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}		
	
	public static void SetLeaderboardsReportingEnabled (bool enabled, bool isUnity = false)
	{
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ?  unity_prefix : prefix) + leaderboardsReporting, value);
	}		
	
	public static bool GetBehaviourReportingEnabled (bool isUnity = false)
	{
		if (
			SimpleCrypt.GetInt( (isUnity ? unity_prefix : prefix) + behaviourReporting, 0) 
			== 
			1 
		)
			return true;
		return false;
	}
	
	public static void SetBehaviourReportingEnabled (bool enabled, bool isUnity = false)
	{
		int value = 0;
		if (enabled)
			value = 1;
		
		SimpleCrypt.SetInt ((isUnity ?  unity_prefix : prefix) + behaviourReporting, value);
	}	
	
	//GENERAL
	public static int getEventsReported (string eventName, bool isUnity = false)
	{
		// Counter keys are the event name exactly as passed, with no prefix added, and a key never
		// written yet counts as 0.
		return SimpleCrypt.GetInt (eventName, 0);
	}

	public static void setEventsReported (string eventName, int value, bool isUnity = false)
	{
		SimpleCrypt.SetInt (eventName, value);
	}
	
	public static int addEventsReported (string eventName, int value, bool isUnity = false)
	{			
		// Read, add, write back: with 3 stored and value 2, the key becomes 5 and 5 is returned; a
		// negative value lowers the count.
		value += SimpleCrypt.GetInt (eventName, 0);
		SimpleCrypt.SetInt (eventName, value);
		
		return value;
	}


}
