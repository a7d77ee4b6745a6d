/*
 * Decides when to show a rate-the-app prompt and tracks its outcome in persisted counters kept by
 * PrefsKeysMain. Callers check shouldAskForRater, then call saveRaterDisplayed once the prompt is
 * shown so the next check measures from a fresh baseline. raterYesClicked is called when the
 * player agrees; it blocks all later prompts and opens the Android store page.
 */
using UnityEngine;

public class RaterController : MonoBehaviour
{
    //rater stuff
    public static string iosReviewURL = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";
    public static string iosReviewURLiOS7 = "itms-apps://itunes.apple.com/app/id";
    public static string iosReviewURLiOS8 = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=";
    public static string iosReviewURLiOS8Sufix = "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    public static bool ios7ByDefault = true;
    public static string androidRatingUrl = "market://details?id=";
    public static string androidRatingUrlSufix = "/";

    //conditiones    
    public static int requiredLevelLoadsFirstTime      = 20;
    public static int requiredLevelLoadsNextTime       = 100;
    public static int maxAskCount                      = 2;
    public static bool recordRequired                  = true;
    public static int starsRequired                    = 1;

    /// <summary>
    /// Returns false for a non-record result (while recordRequired holds), too few stars, an
    /// earlier yes, or once maxAskCount is reached. For example, with no earlier asks and 21 levels
    /// loaded, 21 &gt; 20 gives true; if the prompt was then shown at 25 loads, the second prompt
    /// needs more than 125.
    /// </summary>
    public static bool shouldAskForRater(bool isrecord, int stars)
    {
        if(!isrecord && recordRequired)
            return false;

        if(stars < starsRequired)
            return false;

        if(PrefsKeysMain.getRaterYesWasClicked())
            return false;

        int gamesCompleted                  = PrefsKeysMain.getLevelsLoaded();
        int gamesCompletedWhenLastCheck     = PrefsKeysMain.getRaterWasAskedAtSceneCount();
        int raterAskedCount                 = PrefsKeysMain.getRaterAskedCount();
        
        if(raterAskedCount >= maxAskCount)
            return false;
        
        if(raterAskedCount == 0 && gamesCompleted > requiredLevelLoadsFirstTime)
            return true;
        else if(raterAskedCount > 0 && gamesCompleted > requiredLevelLoadsNextTime + gamesCompletedWhenLastCheck)
            return true;
            
        return false;   
    }
    
    public static void saveRaterDisplayed()
    {
        PrefsKeysMain.increaseRaterAskedCount();
        PrefsKeysMain.setRaterWasAskedAtSceneCount(PrefsKeysMain.getLevelsLoaded());
    }

    public static void raterYesClicked()
    {
        PrefsKeysMain.setRaterYesWasClicked(true);

        string url = androidRatingUrl + "com.example.catsimulator3dfree";
        
        Application.OpenURL(url);
    }
}
