using UnityEngine;
using System.Linq;

/// <summary>
/// Every value here is a const, so it is copied into each caller when compiled; changing one takes
/// effect only after rebuilding the code that reads it.
/// </summary>
public class AdSettings
{
	//************* PRODUCTION**************
	public const string unity_ads_android="UNITY_ADS_ANDROID_GAME_ID";
	public const string unity_ads_IOS="UNITY_ADS_IOS_GAME_ID";
	/// <summary>
	/// iOS waits twice as long as Android before the first ad (150 against 75).
	/// </summary>
	public const float threshold_start_first_inter_IOS = 150;	// time from startgame to first ads 
	public const float threshold_start_next_inter_IOS = 60;		// time from last ads to next ads
	public const float threshold_normal_inter_IOS = 75;		// time from last interstitial to next interstitial

	public const float threshold_start_first_video_IOS = 150;	// time from startgame to first ads 
	public const float threshold_start_next_video_IOS = 60;		// time from last ads to next ads
	public const float threshold_normal_video_IOS = 75;		// time from last video to next video

	public const float threshold_start_first_inter_android = 75;		// time from startgame to first ads 
	/// <summary>
	/// The gap after any ad is 45 here against 60 on iOS; the normal gap is 75 on both.
	/// </summary>
	public const float threshold_start_next_inter_android = 45;		// time from last ads to next ads
	public const float threshold_normal_inter_android = 75;		// time from last interstitial to next interstitial
	
	public const float threshold_start_first_video_android = 75;		// time from startgame to first ads 
	public const float threshold_start_next_video_android = 45;		// time from last ads to next ads
	public const float threshold_normal_video_android = 75;		// time from last video to next video

	public const bool hard_admob_ads=false;

	
	public	AdSettings()	{
	}
	
}//end class
