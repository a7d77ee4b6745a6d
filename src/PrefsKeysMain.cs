/*
 * Names the preference keys and wraps SimpleCrypt reads and writes in typed getters and setters.
 * Booleans are stored as ints: they are written as 1 or 0 and read back as true only when the
 * stored value is exactly 1. Counters and totals have add methods that read the current value with
 * a default of 0 and write back the sum, so the first add on a missing key simply stores the
 * amount. Getters that take a default return it when the key is absent. The overloads without one
 * pass only the key and get whatever default SimpleCrypt applies, except where the code supplies
 * its own value.
 */
using UnityEngine;


public static class PrefsKeysMain
{
  //---------------------------------------
  //		GENERAL PREFS
  //---------------------------------------

  //IS FIRLST LAUNCH
  public static string isFirstLaunch = "pierwsze_uruchomienie";

  /// <summary>
  /// The key strings are the names that values are stored under; renaming one makes reads miss the
  /// values saved under the old name, so existing data falls back to defaults.
  /// </summary>
  public static string lastVersion = "poprzedniaWersjaApki";
  /// <summary>
  /// Holds the version written on the latest launch; MainPrefsInitializer copies it into
  /// lastVersion before overwriting it.
  /// </summary>
  public static string currentVersion = "aktualnaWersja";
  public static string firstVersion = "pierwszaWersja";

  //TIME
  public static string lastLaunchTime = "lastLaunchTime";
  /// <summary>
  /// Stored as a string of whole seconds, so reading it as a number requires parsing.
  /// </summary>
  public static string currentLaunchTime = "teroz";

  public static string fullVersion = "pelenWypas";

  /// <summary>
  /// Stored as 1 or 0 through setAdsEnabled; MainPrefsInitializer may rewrite it on every launch
  /// when told to override.
  /// </summary>
  public static string adsEnabled = "riklejmWlaczone";

  //STATISTICS
  public static string launchCnt = "launch_cnt";
  public static string totalTimePlayed = "totalTimePlayed";
  public static string totalTimeApplicationActive = "totalTimeAppActive";
  public static string totalLevelsLoaded = "totalLevelsLoaded";
  public static string totalScenesLoaded = "totalScenessLoaded";
  public static string totalApplicationActivations = "totalAppActivated";
  public static string totalGoldCollected = "totalGoldCollected";
  public static string totalGemsCollected = "totalGemsCollected";
  public static string totalGoldSpent = "totalGoldSpent";
  public static string totalGemsSpent = "totalGemsSpent";
  public static string totalGoldBought = "totalGoldBought";
  public static string totalGemsBought = "totalGemsBought";


  /// <summary>
  /// Share counters come in successful and rewarded pairs under separate keys; only the add methods
  /// below write them.
  /// </summary>
  public static string successFBShares = "successFBShares";
  public static string rewardedFBShares = "rewardedFBShares";

  public static string successTwitterShares = "successTwitterShares";
  public static string rewardedTwitterShares = "rewardedTwitterShares";

  //---------------------------------------
  // SETTINGS CONSTANTS
  //---------------------------------------

  //QUALITY
  public static string defaultQuality = "defaultQuality";

  /// <summary>
  /// quality holds the level in use, while defaultQuality keeps the device-chosen level from the
  /// first run; both are seeded to the same value there.
  /// </summary>
  public static string quality = "quality";

  //SOUND
  public static string soundOn = "dzwiekiGrajo";
  public static string musicOn = "MuzykaGra";

  //PLAYER SETTINGS
  public static string soundVolume = "soundVolume";
  public static string musicVolume = "musicVolume";

  /// <summary>
  /// Both flags are seeded once by MainPrefsInitializer: replays from its quality check, and face
  /// cam from its faceCamOn field.
  /// </summary>
  public static string replaysOn = "replaysOn";
  public static string faceCamOn = "faceCamOn";



  //---------------------------------------
  // PLAYER PREFS CONSTANTS
  //---------------------------------------

  public static string unlockAllLevels = "szystkoDostepne";

  /// <summary>
  /// Gold and gem balances; MainPrefsInitializer seeds them from its GOLD and GEMS fields when the
  /// keys are missing.
  /// </summary>
  public static string gold = "peeleny";

  public static string gems = "klejnotys";

  public static string notificationAsked = "notificationAsked";

  /// <summary>
  /// raterAskedCount counts prompts, while raterAskedLastTimeLevelsCount holds a count recorded at
  /// the last prompt and is read and written through the RaterWasAskedAtSceneCount methods.
  /// </summary>
  public static string raterAskedCount = "raterAskedCount";
  public static string raterAskedLastTimeLevelsCount = "raterAskedOnLevelCount";

  //ASK TO RATE
  public static string raterClicked = "raterClicked";

  public static string lastMilestoneAchieved = "lastMilestone";

  /// <summary>
  /// In-app purchase keys: an int count, a float running total, a float last value and last
  /// gameplay time, and a flag stored as 1 or 0.
  /// </summary>
  public static string inappBoughtCount = "inappBoughtCount";
  public static string madePurchaseAfterInapp = "hasMadePurchaseAfterInapp";
  
  public static string totalInappValue = "totalInappsValue";
  public static string lastInappValue = "lastInappValue";
  public static string lastInappGameplayTime = "lastInappGameplayTime";


  //---------------------------------------
  //SET AND GET FUNCTIONS - FIRST LAUNCH
  //---------------------------------------

  public static void setFirstLaunch(bool isFirst)
  {
    // Any bool maps to exactly 1 or 0, matching the == 1 test in the getter.
    if (isFirst)
    {
      SimpleCrypt.SetInt(isFirstLaunch, 1);
    }
    else
    {
      SimpleCrypt.SetInt(isFirstLaunch, 0);
    }
  }

  public static bool getFirstLaunch()
  {
    // Defaults to 1, so a missing key reads as a first launch.
    if (SimpleCrypt.GetInt(isFirstLaunch, 1) == 1)
    {
      return true;
    }
    return false;
  }

  public static void setFullVersion(bool isFull)
  {
    if (isFull)
    {
      SimpleCrypt.SetInt(fullVersion, 1);
    }
    else
    {
      SimpleCrypt.SetInt(fullVersion, 0);
    }
  }

  public static bool getFullVersion()
  {
    // Defaults to 0, so the full version reads as off until 1 is stored.
    if (SimpleCrypt.GetInt(fullVersion, 0) == 1)
    {
      return true;
    }
    return false;
  }

  public static void setAdsEnabled(bool isEnabled)
  {
    if (isEnabled)
    {
      SimpleCrypt.SetInt(adsEnabled, 1);
    }
    else
    {
      SimpleCrypt.SetInt(adsEnabled, 0);
    }
  }

  public static bool getAdsEnabled()
  {
    // Unlike most flags, this one defaults to 1: with no stored key, ads read as enabled.
    if (SimpleCrypt.GetInt(adsEnabled, 1) == 1)
    {
      return true;
    }
    return false;
  }

  public static void setLastVersion(int val)
  {
    // Overwrites outright; MainPrefsInitializer stores 0 here on a fresh install and the prior
    // current version afterwards.
    SimpleCrypt.SetInt(lastVersion, val);
  }

  public static int getLastVersion()
  {
    // Single-argument read: the result for a missing key depends on SimpleCrypt's own default,
    // unlike the overload below.
    return SimpleCrypt.GetInt(lastVersion);
  }

  public static int getLastVersion(int defaultVal)
  {
    return SimpleCrypt.GetInt(lastVersion, defaultVal);
  }

  public static void setCurrentVersion(int val)
  {
    SimpleCrypt.SetInt(currentVersion, val);
  }

  public static int getCurrentVersion()
  {
    return SimpleCrypt.GetInt(currentVersion);
  }

  public static int getCurrentVersion(int defaultVal)
  {
    return SimpleCrypt.GetInt(currentVersion, defaultVal);
  }

  public static void setFirstVersion(int val)
  {
    SimpleCrypt.SetInt(firstVersion, val);
  }

  public static int getFirstVersion()
  {
    // Returns 0 when no first version has been recorded.
    return SimpleCrypt.GetInt(firstVersion, 0);
  }

  //---------------------------------------   
  //SET AND GET FUNCTIONS - LAUNCH TIME
  //---------------------------------------

  public static void saveCurrentLaunchTime()
  {
    // DateTime.Ticks counts 100-nanosecond units, so dividing by 10,000,000 truncates to whole
    // seconds: 638,000,000,123,456,789 ticks become 63,800,000,012. DateTime.Now is local time, so
    // the value depends on the device's time zone.
    string time = (System.DateTime.Now.Ticks / 10000000).ToString();
    SimpleCrypt.SetString(currentLaunchTime, time);
  }

  public static void saveLastLaunchTime(string time)
  {
    // Overwrites the key with whatever string is passed; MainPrefsInitializer passes the previous
    // current time or "0".
    SimpleCrypt.SetString(lastLaunchTime, time);
  }

  public static string getCurrentLaunchTime()
  {
    return SimpleCrypt.GetString(currentLaunchTime);
  }

  public static string getLastLaunchTime()
  {
    return SimpleCrypt.GetString(lastLaunchTime);
  }

  /// <summary>
  /// The defaulting overload lets MainPrefsInitializer substitute "0" when no current time has been
  /// saved yet.
  /// </summary>
  public static string getCurrentLaunchTime(string defaultVal)
  {
    return SimpleCrypt.GetString(currentLaunchTime, defaultVal);
  }

  public static string getLastLaunchTime(string defaultVal)
  {
    return SimpleCrypt.GetString(lastLaunchTime, defaultVal);
  }



  //---------------------------------------   
  //SET AND GET FUNCTIONS - STATISTICS
  //---------------------------------------
  public static void setLaunchCnt(int val)
  {
    SimpleCrypt.SetInt(launchCnt, val);
  }

  public static void addLaunchCnt(int val)
  {
    // Read-modify-write: a missing key counts as 0, so stored 4 plus val 1 stores 5. A negative
    // val lowers the count.
    int tot = SimpleCrypt.GetInt(launchCnt, 0);
    SimpleCrypt.SetInt(launchCnt, tot + val);
  }

  public static int getLaunchCnt()
  {
    return SimpleCrypt.GetInt(launchCnt);
  }

  public static int getLaunchCnt(int defaultVal)
  {
    return SimpleCrypt.GetInt(launchCnt, defaultVal);
  }

  //---------------------------------------   
  public static void addSuccessFBShares(int val)
  {
    // Same read-add-write pattern as the launch count. Int addition is unchecked unless the build
    // enables checked arithmetic, so a sum past int.MaxValue wraps negative.
    int tot = SimpleCrypt.GetInt(successFBShares, 0);
    SimpleCrypt.SetInt(successFBShares, tot + val);
  }

  /// <summary>
  /// The optional parameter lets callers omit the default and get 0 for a missing key.
  /// </summary>
  public static int getSuccessFBShares(int defaultVal = 0)
  {
    return SimpleCrypt.GetInt(successFBShares, defaultVal);
  }

  public static void addRewardedFBShares(int val)
  {
    int tot = SimpleCrypt.GetInt(rewardedFBShares, 0);
    SimpleCrypt.SetInt(rewardedFBShares, tot + val);
  }

  public static int getRewardedFBShares(int defaultVal = 0)
  {
    return SimpleCrypt.GetInt(rewardedFBShares, defaultVal);
  }

  
  /// <summary>
  /// The Twitter counters mirror the Facebook pair exactly, each under its own key.
  /// </summary>
  public static void addRewardedTwitterShares(int val)
  {
    int tot = SimpleCrypt.GetInt(rewardedTwitterShares, 0);
    SimpleCrypt.SetInt(rewardedTwitterShares, tot + val);
  }
  
  public static int getRewardedTwitterShares(int defaultVal = 0)
  {
    return SimpleCrypt.GetInt(rewardedTwitterShares, defaultVal);
  }
  
  public static void addSuccessTwitterShares(int val)
  {
    int tot = SimpleCrypt.GetInt(successTwitterShares, 0);
    SimpleCrypt.SetInt(successTwitterShares, tot + val);
  }
  
  public static int getSuccessTwitterShares(int defaultVal = 0)
  {
    return SimpleCrypt.GetInt(successTwitterShares, defaultVal);
  }
  
  //---------------------------------------   
  public static void setTotalTimePlayed(float val)
  {
    // Overwrites the total outright; addTotalTimePlayed is the accumulating variant.
    SimpleCrypt.SetFloat(totalTimePlayed, val);
  }

  public static void addTotalTimePlayed(float val)
  {
    // Float accumulation: stored 12.5 plus 0.25 stores 12.75. As the total grows, float rounding
    // loses more of each small fractional addition.
    float tmp = SimpleCrypt.GetFloat(totalTimePlayed, 0.0f);
    SimpleCrypt.SetFloat(totalTimePlayed, tmp + val);
  }

  public static float getTotalTimePlayed()
  {
    return SimpleCrypt.GetFloat(totalTimePlayed);
  }

  public static float getTotalTimePlayed(float defaultVal)
  {
    return SimpleCrypt.GetFloat(totalTimePlayed, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalTimeAppActive(int val)
  {
    SimpleCrypt.SetInt(totalTimeApplicationActive, val);
  }

  public static void addTotalTimeAppActive(float val)
  {
    float tmp = SimpleCrypt.GetFloat(totalTimeApplicationActive, 0.0f);
    SimpleCrypt.SetFloat(totalTimeApplicationActive, tmp + val);
  }

  public static float getTotalTimeAppActive()
  {
    return SimpleCrypt.GetFloat(totalTimeApplicationActive);
  }

  public static float getTotalTimeAppActive(float defaultVal)
  {
    return SimpleCrypt.GetFloat(totalTimeApplicationActive, defaultVal);
  }

  //---------------------------------------   
  public static void setLevelsLoaded(int val)
  {
    SimpleCrypt.SetInt(totalLevelsLoaded, val);
  }

  public static void addLevelsLoaded(int val)
  {
    // Adds val to the stored total, treating a missing key as 0, so 7 stored plus 1 gives 8.
    int tmp = SimpleCrypt.GetInt(totalLevelsLoaded, 0);
    SimpleCrypt.SetInt(totalLevelsLoaded, val + tmp);
  }

  public static int getLevelsLoaded()
  {
    return SimpleCrypt.GetInt(totalLevelsLoaded);
  }

  public static int getLevelsLoaded(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalLevelsLoaded, defaultVal);
  }

  //---------------------------------------   
  public static void setScenesLoaded(int val)
  {
    // Overwrites the scene total; the add overload accumulates instead, so 3 stored plus 2 gives
    // 5.
    SimpleCrypt.SetInt(totalScenesLoaded, val);
  }

  public static void addScenesLoaded(int val)
  {
    int tmp = SimpleCrypt.GetInt(totalScenesLoaded, 0);
    SimpleCrypt.SetInt(totalScenesLoaded, val + tmp);
  }

  public static int getScenesLoaded()
  {
    return SimpleCrypt.GetInt(totalScenesLoaded);
  }

  public static int getScenesLoaded(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalScenesLoaded, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalAppActiveCnt(int val)
  {
    SimpleCrypt.SetInt(totalApplicationActivations, val);
  }

  public static void addTotalAppActiveCnt(int val)
  {
    int tmp = SimpleCrypt.GetInt(totalApplicationActivations, 0);
    SimpleCrypt.SetInt(totalApplicationActivations, val + tmp);
  }

  public static int getTotalAppActiveCnt()
  {
    return SimpleCrypt.GetInt(totalApplicationActivations);
  }

  public static int getTotalAppActiveCnt(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalApplicationActivations, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalGoldCollected(int val)
  {
    SimpleCrypt.SetInt(totalGoldCollected, val);
  }

  public static void addTotalGoldCollected(int val)
  {
    int tmp = SimpleCrypt.GetInt(totalGoldCollected, 0);
    SimpleCrypt.SetInt(totalGoldCollected, val + tmp);
  }

  public static int getTotalGoldCollected()
  {
    return SimpleCrypt.GetInt(totalGoldCollected);
  }

  public static int getTotalGoldCollected(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalGoldCollected, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalGoldBought(int val)
  {
    SimpleCrypt.SetInt(totalGoldBought, val);
  }

  public static void addTotalGoldBought(int val)
  {
    // Bought and collected totals are separate keys, so adding to one leaves the other, and the
    // gold balance, unchanged.
    int tmp = SimpleCrypt.GetInt(totalGoldBought, 0);
    SimpleCrypt.SetInt(totalGoldBought, val + tmp);
  }

  public static int getTotalGoldBought()
  {
    return SimpleCrypt.GetInt(totalGoldBought);
  }

  public static int getTotalGoldBought(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalGoldBought, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalGoldSpent(int val)
  {
    SimpleCrypt.SetInt(totalGoldSpent, val);
  }

  public static void addTotalGoldSpent(int val)
  {
    // Spent totals are not seeded by MainPrefsInitializer, so the first add here starts from the 0
    // default.
    int tmp = SimpleCrypt.GetInt(totalGoldSpent, 0);
    SimpleCrypt.SetInt(totalGoldSpent, val + tmp);
  }

  public static int getTotalGoldSpent()
  {
    return SimpleCrypt.GetInt(totalGoldSpent);
  }

  public static int getTotalGoldSpent(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalGoldSpent, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalGemsCollected(int val)
  {
    SimpleCrypt.SetInt(totalGemsCollected, val);
  }

  public static void addTotalGemsCollected(int val)
  {
    int tmp = SimpleCrypt.GetInt(totalGemsCollected, 0);
    SimpleCrypt.SetInt(totalGemsCollected, val + tmp);
  }

  public static int getTotalGemsCollected()
  {
    return SimpleCrypt.GetInt(totalGemsCollected);
  }

  public static int getTotalGemsCollected(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalGemsCollected, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalGemsBought(int val)
  {
    SimpleCrypt.SetInt(totalGemsBought, val);
  }

  public static void addTotalGemsBought(int val)
  {
    // Gem totals follow the gold pattern: a missing key counts as 0, so addTotalGemsBought(100) on
    // a fresh install stores 100.
    int tmp = SimpleCrypt.GetInt(totalGemsBought, 0);
    SimpleCrypt.SetInt(totalGemsBought, val + tmp);
  }

  public static int getTotalGemsBought()
  {
    return SimpleCrypt.GetInt(totalGemsBought);
  }

  public static int getTotalGemsBought(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalGemsBought, defaultVal);
  }

  //---------------------------------------   
  public static void setTotalGemsSpent(int val)
  {
    SimpleCrypt.SetInt(totalGemsSpent, val);
  }

  public static void addTotalGemsSpent(int val)
  {
    int tmp = SimpleCrypt.GetInt(totalGemsSpent, 0);
    SimpleCrypt.SetInt(totalGemsSpent, val + tmp);
  }

  public static int getTotalGemsSpent()
  {
    return SimpleCrypt.GetInt(totalGemsSpent);
  }

  public static int getTotalGemsSpent(int defaultVal)
  {
    return SimpleCrypt.GetInt(totalGemsSpent, defaultVal);
  }


  //---------------------------------------
  //SET AND GET FUNCTIONS - SETTINGS 
  //---------------------------------------  

  public static void setMusicOn(bool isOn)
  {
    if (isOn)
    {
      SimpleCrypt.SetInt(musicOn, 1);
    }
    else
    {
      SimpleCrypt.SetInt(musicOn, 0);
    }
  }

  public static bool getMusicOn()
  {
    // Defaults to 0, so music reads as off when no value is stored; MainPrefsInitializer seeds it
    // from its musicOn field first.
    if (SimpleCrypt.GetInt(musicOn, 0) == 1)
    {
      return true;
    }
    return false;
  }

  public static void setSoundOn(bool isOn)
  {
    if (isOn)
    {
      SimpleCrypt.SetInt(soundOn, 1);
    }
    else
    {
      SimpleCrypt.SetInt(soundOn, 0);
    }
  }

  public static bool getSoundOn()
  {
    // Sound follows the music rule: a stored 1 reads as on, while any other value or a missing key
    // reads as off.
    if (SimpleCrypt.GetInt(soundOn, 0) == 1)
    {
      return true;
    }
    return false;
  }

  public static void setReplaysOn(bool isOn)
  {
    if (isOn)
    {
      SimpleCrypt.SetInt(replaysOn, 1);
    }
    else
    {
      SimpleCrypt.SetInt(replaysOn, 0);
    }
  }

  public static bool getReplaysOn()
  {
    // Reads as false for a missing key; use the overload below to choose another default.
    if (SimpleCrypt.GetInt(replaysOn, 0) == 1)
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  public static bool getReplaysOn(bool defaultValue)
  {
    // Turns the bool default into the 1/0 encoding so a missing key yields defaultValue itself:
    // getReplaysOn(true) returns true until replays are stored as off.
    int val = 0;
    if (defaultValue)
    {
      val = 1;
    }

    if (SimpleCrypt.GetInt(replaysOn, val) == 1)
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  public static void setFaceCamOn(bool isOn)
  {
    if (isOn)
    {
      SimpleCrypt.SetInt(faceCamOn, 1);
    }
    else
    {
      SimpleCrypt.SetInt(faceCamOn, 0);
    }
  }

  public static bool getFaceCamOn()
  {
    if (SimpleCrypt.GetInt(faceCamOn, 0) == 1)
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Written once by MainPrefsInitializer on a first run and not rewritten there afterwards.
  /// </summary>
  public static void setDefaultQuality(int val)
  {
    SimpleCrypt.SetInt(defaultQuality, val);
  }

  public static int getDefaultQuality()
  {
    return SimpleCrypt.GetInt(defaultQuality);
  }

  public static int getDefaultQuality(int defaultVal)
  {
    return SimpleCrypt.GetInt(defaultQuality, defaultVal);
  }

  public static void setQuality(int val)
  {
    // Only stores the level number; QualitySettings is changed separately through
    // QualityInitializer.
    SimpleCrypt.SetInt(quality, val);
  }

  public static int getQuality()
  {
    return SimpleCrypt.GetInt(quality);
  }

  public static int getQuality(int defaultVal)
  {
    return SimpleCrypt.GetInt(quality, defaultVal);
  }

  public static void setMusicVolume(float val)
  {
    // Stores the value as given, with no clamping; MainPrefsInitializer clamps its own defaults
    // into 0..1 before seeding.
    SimpleCrypt.SetFloat(musicVolume, val);
  }

  public static float getMusicVolume()
  {
    // This overload supplies 0f itself rather than relying on SimpleCrypt's default, so a missing
    // volume reads as silent.
    return SimpleCrypt.GetFloat(musicVolume, 0f);
  }

  public static float getMusicVolume(float defaultVal)
  {
    return SimpleCrypt.GetFloat(musicVolume, defaultVal);
  }

  public static void setSoundVolume(float val)
  {
    SimpleCrypt.SetFloat(soundVolume, val);
  }

  public static float getSoundVolume()
  {
    return SimpleCrypt.GetFloat(soundVolume, 0f);
  }

  public static float getSoundVolume(float defaultVal)
  {
    return SimpleCrypt.GetFloat(soundVolume, defaultVal);
  }




  //--------------------------------------- 
  //SET AND GET FUNCTIONS - PLAYER - SHOP
  //---------------------------------------
  public static void setUnlockAllLevels(bool isUnlocked)
  {
    if (isUnlocked)
    {
      SimpleCrypt.SetInt(unlockAllLevels, 1);
    }
    else
    {
      SimpleCrypt.SetInt(unlockAllLevels, 0);
    }
  }

  public static bool getUnlockAllLevels()
  {
    // Defaults to 0, so levels stay locked unless 1 is stored.
    if (SimpleCrypt.GetInt(unlockAllLevels, 0) == 1)
    {
      return true;
    }
    return false;
  }


  //--------------------------------------- 
  //SET AND GET FUNCTIONS - PLAYER - GENERAL
  //---------------------------------------

  public static void setGold(int val)
  {
    // Replaces the balance outright, unlike addGold, which adds to it.
    SimpleCrypt.SetInt(gold, val);
  }

  public static int getGold()
  {
    return SimpleCrypt.GetInt(gold);
  }

  public static int getGold(int defaultVal)
  {
    return SimpleCrypt.GetInt(gold, defaultVal);
  }

  public static void addGold(int value)
  {
    // Adds the current balance, or 0 if missing, to value before storing, so addGold(-30) on 100
    // stores 70; nothing here stops the sum from going below zero.
    value += getGold(0);
    SimpleCrypt.SetInt(gold, value);
  }

  public static void setGems(int val)
  {
    SimpleCrypt.SetInt(gems, val);
  }

  public static int getGems()
  {
    return SimpleCrypt.GetInt(gems);
  }

  public static int getGems(int defaultVal)
  {
    return SimpleCrypt.GetInt(gems, defaultVal);
  }

  public static void addGems(int value)
  {
    // Same pattern as addGold, for gems.
    value += getGems(0);
    SimpleCrypt.SetInt(gems, value);
  }

  //---------------------------------------
  //SET AND GET - NOTIFICATION PERMISSIONS
  //---------------------------------------

  public static void setNotificationAsked(bool isAsked)
  {
    if (isAsked)
    {
      SimpleCrypt.SetInt(notificationAsked, 1);
    }
    else
    {
      SimpleCrypt.SetInt(notificationAsked, 0);
    }
  }

  public static bool getNotificationAsked()
  {
    // Defaults to false, so a player with no stored key counts as not yet asked.
    if (SimpleCrypt.GetInt(notificationAsked, 0) == 1) return true;
    return false;
  }

  //--------------------------------------- 
  //SET AND GET FUNCTIONS - RATING
  //---------------------------------------

  public static int getRaterAskedCount()
  {
    return SimpleCrypt.GetInt(raterAskedCount);
  }

  public static int getRaterAskedCount(int defaultValue)
  {
    return SimpleCrypt.GetInt(raterAskedCount, defaultValue);
  }

  public static void setRaterAskedCount(int value)
  {
    SimpleCrypt.SetInt(raterAskedCount, value);
  }

  public static void increaseRaterAskedCount()
  {
    // Shorthand for adding one prompt.
    increaseRaterAskedCount(1);
  }

  public static void increaseRaterAskedCount(int value)
  {
    // Reads with a 0 default, so the first increase on a missing key stores exactly value.
    SimpleCrypt.SetInt(raterAskedCount, getRaterAskedCount(0) + value);
  }

  public static int getRaterWasAskedAtSceneCount()
  {
    return SimpleCrypt.GetInt(raterAskedLastTimeLevelsCount);
  }

  public static int getRaterWasAskedAtSceneCount(int defaultValue)
  {
    return SimpleCrypt.GetInt(raterAskedLastTimeLevelsCount, defaultValue);
  }

  public static void setRaterWasAskedAtSceneCount(int value)
  {
    // Overwrites the recorded count with the value passed.
    SimpleCrypt.SetInt(raterAskedLastTimeLevelsCount, value);
  }

  public static bool getRaterYesWasClicked()
  {
    if (SimpleCrypt.GetInt(raterClicked, 0) == 1) return true;

    return false;
  }

  public static void setRaterYesWasClicked(bool value)
  {
    if (value)
    {
      SimpleCrypt.SetInt(raterClicked, 1);
    }
    else
    {
      SimpleCrypt.SetInt(raterClicked, 0);
    }
  }

  //--------------------------------------- 
  //SET AND GET FUNCTIONS - INAPP
  //---------------------------------------

  public static void setInapsBought(int val)
  {
    SimpleCrypt.SetInt(inappBoughtCount, val);
  }

  public static void addInapsBought(int val)
  {
    int tmp = SimpleCrypt.GetInt(inappBoughtCount, 0);
    SimpleCrypt.SetInt(inappBoughtCount, val + tmp);
  }

  public static int getInapsBought(int defaultVal)
  {
    // Unlike most values here, the in-app count has no single-argument getter, so every read
    // supplies its own default.
    return SimpleCrypt.GetInt(inappBoughtCount, defaultVal);
  }

  public static void setInapsValue(float val)
  {
    SimpleCrypt.SetFloat(totalInappValue, val);
  }

  public static void addInapsValue(float val)
  {
    // Float running total: stored 4.99 plus 0.99 gives about 5.98, subject to float rounding.
    float tmp = SimpleCrypt.GetFloat(totalInappValue, 0f);
    SimpleCrypt.SetFloat(totalInappValue, val+tmp);
  }

  public static float getInapsValue(float defaultVal)
  {
    return SimpleCrypt.GetFloat(totalInappValue, defaultVal);
  }

  //--------------------------------------- 
  public static void setLastInappValue(float val)
  {
    // Overwritten on each call rather than accumulated.
    SimpleCrypt.SetFloat(lastInappValue, val);
  }

  public static float getLastInappValue(float defaultVal)
  {
    return SimpleCrypt.GetFloat(lastInappValue, defaultVal);
  }

  //--------------------------------------- 
  public static void setLastInappGameplayTime(float val)
  {
    // Overwritten on each call, like the last in-app value.
    SimpleCrypt.SetFloat(lastInappGameplayTime, val);
  }

  public static float getLastInappGameplayTime(float defaultVal)
  {
    return SimpleCrypt.GetFloat(lastInappGameplayTime, defaultVal);
  }

  //--------------------------------------- 

  public static bool getPurchaseMadeSinceLastInapp(bool defaultValue)
  {
    // Same bool-to-1/0 default mapping as getReplaysOn(bool).
    int val = 0;
    if (defaultValue)
    {
      val = 1;
    }

    if (SimpleCrypt.GetInt(madePurchaseAfterInapp, val) == 1)
    {
      return true;
    }
    else return false;
  }

  public static void setPurchaseMadeSinceLastInapp(bool val)
  {
    int intVal = 0;
    if (val)
    {
      intVal = 1;
    }
    // Stored as 1 or 0, the encoding that getPurchaseMadeSinceLastInapp tests with == 1.
    SimpleCrypt.SetInt(madePurchaseAfterInapp, intVal);
  }

  //--------------------------------------- 
  //SET AND GET FUNCTIONS - ACHIEVEMENTS
  //---------------------------------------
  public static void setTimeMilestone(int val)
  {
    // Overwrites the stored milestone with val.
    SimpleCrypt.SetInt(lastMilestoneAchieved, val);
  }

  public static int getTimeMilestone()
  {
    // Returns -1 when no milestone is stored, keeping an unset value distinct from a stored 0.
    return SimpleCrypt.GetInt(lastMilestoneAchieved, -1);
  }
}
