/*
 * Seeds the stored preferences at startup through PrefsKeysMain, mostly by writing a default only
 * when SimpleCrypt reports the key missing, so values from earlier runs survive. initializeAll
 * clamps both volumes into 0..1, optionally wipes PlayerPrefs, then runs settings, main prefs,
 * statistics and player keys in that order. A few keys change on every launch instead: the version
 * and launch time shift current into last, the launch count rises by one, and ads are rewritten
 * when ALWAYS_OVERRIDE_ADS is set. On a first run the quality level comes from the optional
 * QualityInitializer and is applied at once.
 */
using UnityEngine;

public class MainPrefsInitializer : MonoBehaviour
{
  private const int SALT_DONT_EVER_CHANGE_THIS = 74632543;

  /// <summary>
  /// Written as the current version on every launch, after the value stored by the previous launch
  /// has become the last version.
  /// </summary>
  public int currentVersion = 1000;
  public bool testPlayerPrefs = false;
  /// <summary>
  /// When true, ADS_ENABLED overwrites the stored ads flag on every launch instead of only seeding
  /// it.
  /// </summary>
  public bool ALWAYS_OVERRIDE_ADS = false;
  public bool ADS_ENABLED = true;
  
  public QualityInitializer qualityInit;
  
  //DEFAULT SETTINGS
  //Settings
  public bool musicOn = false;
  public bool soundOn = false;

  public float musicVolume = 0.5f;
  public float soundVolume = 0.5f;

  public bool faceCamOn = false;

  /// <summary>
  /// Compared with the Unity quality level only when quality is chosen on a first run; replays are
  /// seeded on when the level reaches the threshold.
  /// </summary>
  public int replaysMinimumQualityAndroid = 2;
  public int replaysMinimumQualityIOS = 1;
  public int replaysMinimumQualityOther = 123;

  //General player keys
  public int GOLD = 0;
  public int GEMS = 0;

  public void initializeAll()
  {
    // Clamping before seeding keeps the stored default volumes in 0..1, so 1.3 becomes 1.0 and
    // -0.2 becomes 0.0.
    if (musicVolume < 0.0f) musicVolume = 0.0f;
    else if (musicVolume > 1.0f) musicVolume = 1.0f;

    if (soundVolume < 0.0f) soundVolume = 0.0f;
    else if (soundVolume > 1.0f) soundVolume = 1.0f;

    if (testPlayerPrefs) PlayerPrefs.DeleteAll();

    initializeSettings();
    initializeMainPrefs();
    initializeGeneralStatistics();
    initializeGeneralPlayerKeys();
  }

  public void initializeMainPrefs()
  {
    if (!SimpleCrypt.HasKey(PrefsKeysMain.isFirstLaunch))
    {
      PrefsKeysMain.setFirstLaunch(true);
    }

    // Example: a stored current version of 1000 and a field value of 1001 give a last version of
    // 1000 and a current version of 1001. With no stored key, the last version is 0.
    if (!SimpleCrypt.HasKey(PrefsKeysMain.lastVersion))
    {
      PrefsKeysMain.setLastVersion(0);
    }
    else
    {
      PrefsKeysMain.setLastVersion(PrefsKeysMain.getCurrentVersion(0));
    }

    PrefsKeysMain.setCurrentVersion(currentVersion);

    // Launch times shift the same way: the previous launch's seconds string becomes the last
    // launch time before the current one is overwritten.
    if (!SimpleCrypt.HasKey(PrefsKeysMain.lastLaunchTime))
    {
      PrefsKeysMain.saveLastLaunchTime("0");
    }
    else
    {
      PrefsKeysMain.saveLastLaunchTime(PrefsKeysMain.getCurrentLaunchTime("0"));
    }

    PrefsKeysMain.saveCurrentLaunchTime();

    if (!SimpleCrypt.HasKey(PrefsKeysMain.adsEnabled) || ALWAYS_OVERRIDE_ADS)
    {
      PrefsKeysMain.setAdsEnabled(ADS_ENABLED);
    }

    if(!SimpleCrypt.HasKey(PrefsKeysMain.notificationAsked))
    {
      PrefsKeysMain.setNotificationAsked(false);
    }

  }

  public void initializeGeneralStatistics()
  {
    if (!SimpleCrypt.HasKey(PrefsKeysMain.launchCnt))
    {
      PrefsKeysMain.setLaunchCnt(0);
    }

    // Counts this launch; on a fresh install the seed above makes the result 0 + 1 = 1.
    PrefsKeysMain.setLaunchCnt(PrefsKeysMain.getLaunchCnt(0) + 1);

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalTimePlayed))
    {
      PrefsKeysMain.setTotalTimePlayed(0.0f);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalTimeApplicationActive))
    {
      PrefsKeysMain.setTotalTimeAppActive(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalLevelsLoaded))
    {
      PrefsKeysMain.setLevelsLoaded(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalScenesLoaded))
    {
      PrefsKeysMain.setScenesLoaded(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalApplicationActivations))
    {
      PrefsKeysMain.setTotalAppActiveCnt(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGemsBought))
    {
      PrefsKeysMain.setTotalGemsBought(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGemsCollected))
    {
      PrefsKeysMain.setTotalGemsCollected(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGoldBought))
    {
      PrefsKeysMain.setTotalGoldBought(0);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.totalGoldCollected))
    {
      PrefsKeysMain.setTotalGoldCollected(0);
    }
  }

  public int getDefaultQuality()
  {
    // Without a QualityInitializer, the default quality falls back to level 0.
    if (qualityInit != null)
    {
      return qualityInit.getDeviceQuality();
    }
    else
    {
      return 0;
    }
  }

  public void initializeSettings()
  {
    if (!SimpleCrypt.HasKey(PrefsKeysMain.musicOn))
    {
      PrefsKeysMain.setMusicOn(musicOn);
    }
    if (!SimpleCrypt.HasKey(PrefsKeysMain.soundOn))
    {
      PrefsKeysMain.setSoundOn(soundOn);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.musicVolume))
    {
      PrefsKeysMain.setMusicVolume(musicVolume);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.soundVolume))
    {
      PrefsKeysMain.setSoundVolume(soundVolume);
    }

    bool replaysEnabled = false;
    int minQuality = 0;

    if (!SimpleCrypt.HasKey(PrefsKeysMain.defaultQuality))
    {
      int qual = getDefaultQuality();
      PrefsKeysMain.setDefaultQuality(qual);

      if (!SimpleCrypt.HasKey(PrefsKeysMain.quality))
      {
        PrefsKeysMain.setQuality(qual);
        // Applying the level here means the replays check below reads the new level. For example,
        // on Android a device quality of 1 is below the threshold of 2, so replays are seeded off.
        if (qualityInit != null)
        {
          qualityInit.applyQualityIfDifferent(qual);
        }
        // minQuality is raised only on this first-run path, to the platform's threshold; otherwise
        // it stays 0 and the level check below always passes.
        if (Application.platform == RuntimePlatform.Android) minQuality = replaysMinimumQualityAndroid;
        else if (Application.platform == RuntimePlatform.IPhonePlayer) minQuality = replaysMinimumQualityIOS;
        else minQuality = replaysMinimumQualityOther;
      }
     
    }

    //Replays
    if (QualitySettings.GetQualityLevel() >= minQuality)
    {
      replaysEnabled = true;
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.replaysOn))
    {
      PrefsKeysMain.setReplaysOn(replaysEnabled);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.faceCamOn))
    {
      PrefsKeysMain.setFaceCamOn(faceCamOn);
    }
  }

  public void initializeGeneralPlayerKeys()
  {
    if (!SimpleCrypt.HasKey(PrefsKeysMain.unlockAllLevels))
    {
      PrefsKeysMain.setUnlockAllLevels(false);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.gold))
    {
      PrefsKeysMain.setGold(GOLD);
    }

    if (!SimpleCrypt.HasKey(PrefsKeysMain.gems))
    {
      PrefsKeysMain.setGems(GEMS);
    }
  }
}
