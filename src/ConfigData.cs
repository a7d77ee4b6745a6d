/*
 * Holds build-wide switches, store identifiers and outbound links as static members that other
 * code reads directly. ConfigData mixes compile-time constants with a few mutable static fields
 * (NOTIFICATION_SAFE, IOS_LEADERBOARDS_PREFIX, CONNECT_TO_BACKEND, REQUIRES_ASSET_BUNDLES) that
 * can be changed at run time. GlobalURLs supplies page links, and its two getters return the
 * Android variants whatever the platform.
 */
using UnityEngine;

public static class ConfigData
{
    /// <summary>
    /// Values declared const are inlined into callers at compile time, so changing one needs a
    /// rebuild of the code that reads it.
    /// </summary>
    public const bool DEBUG_MODE    = false;
    public const bool LITE_VERSION  = false;
    
    //stuff enabled or not
    public const bool ADS_ENABLED = true;
    public const bool INAPPS_ENABLED = true;
    
    //other stuff
    public const int GOLD_MULTIPLIER = 1;    
    public const int GEMS_MULTIPLIER = 1;
    
    //for other features 
    public const bool EVERYPLAY_ENABLED = true;
    
    public const bool SINGLE_LEVEL = false;
    
    //RAter popup
    public const bool RATER_POPUP_ENABLED = true;
	
	/// <summary>
	/// Neither const nor initialized, so it reads false until some other code assigns it.
	/// </summary>
	public static bool NOTIFICATION_SAFE;
    
    //app id for rating
    public const int IOS_APP_ID = 0;
    public const string ANDROID_APP_ID = "com.example.catsimulator3dfree";
    /// <summary>
    /// Starts empty and, being a plain static field, can be replaced at run time.
    /// </summary>
    public static string IOS_LEADERBOARDS_PREFIX = string.Empty; 
    
    public const bool USE_PRODUCTION_BUNDLE_SOURCES = true;
    public const bool USE_PRODUCTION_BACKEND_DATA = false;
    
    public static bool CONNECT_TO_BACKEND = true;
    
    public const string UNITY_ANALYTICS_ID = "YOUR_UNITY_ANALYTICS_ID";
    
    /// <summary>
    /// Reads false until assigned elsewhere.
    /// </summary>
    public static bool REQUIRES_ASSET_BUNDLES;
}

public static class GlobalURLs
{
    public static string TWITTER_PAGE   = "https://twitter.com/ExampleGame";
    public static string FACEBOOK_PAGE  = "https://www.facebook.com/pages/Example-Game/000000000000000";
    public static string PROMO_SCREEN_LINK = "http://media.example/catsimulatorpromo.jpg";
    public static string RECORD_SCREEN_LINK = "http://media.example/cat_record.jpg";
    
    public static string FULL_GAME_LINK = "https://itunes.apple.com/app/id000000000?mt=8";
    public static string OTHER_GAMES_LINK = "https://itunes.apple.com/artist/example-developer/id000000000";
    public static string OTHER_GAMES_LINK_GP = "https://play.google.com/store/apps/developer?id=Example%20Developer";
    
    public static string IOS_GAME_LINK              = "https://itunes.apple.com/app/id000000000?mt=8";
    public static string ANDROID_GAME_LINK          = "https://play.google.com/store/apps/details?id=com.example.catsimulatorpro";
    
    /// <summary>
    /// Always returns the Play Store page.
    /// </summary>
    public static string getGameLinkWithPlatform()
    {
        return ANDROID_GAME_LINK;
    }
    
    /// <summary>
    /// Returns the Play Store developer page rather than OTHER_GAMES_LINK.
    /// </summary>
    public static string getOtherGamesLinkWithPlatform()
    {
        return OTHER_GAMES_LINK_GP;
    }
}
