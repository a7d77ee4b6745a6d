/*
 * Sequences ads between Unity Ads video and an AdMob interstitial, gated by per-type cooldowns
 * measured from Time.time timestamps. showAd picks a cooldown, tries a video first, and falls back
 * to the interstitial when the video isn't ready or its playback fails. The timestamps, loaded
 * flag and first_impression flag are shared between the show path and the SDK callbacks, which
 * reset them once an ad actually opens or finishes. Init must run before showing, and repeating
 * timers keep retrying both SDKs' loads.
 */
using UnityEngine;
using UnityAds = UnityEngine.Advertisements.Advertisement;
using UnityEngine.Advertisements;

public class AdvancedAds : MonoBehaviour
{

    private bool admob_interstitial_loaded;

    private bool chartboost_interstitial_loaded;
    private bool chartboost_video_loaded;

    private float video_time_stamp;
    private float ad_time_stamp;

    private bool first_impression = true;

    public bool debug_logs_enabled;

    #region instance
    private static AdvancedAds instance;

    /// <summary>
    /// Resolves the singleton by searching any loaded AdvancedAds, then a GameObject named
    /// "AdvancedAds", then creating one; AddComponent runs Awake and therefore Init right away, so
    /// a created instance starts loading ads at once.
    /// </summary>
    public static AdvancedAds Instance
    {

        get
        {
            if (instance == null)
            {
                //find
                instance = FindObjectOfType<AdvancedAds>();

                if (instance == null)
                {
                    GameObject obj = GameObject.Find("AdvancedAds");

                    if (obj != null)
                    {
                        instance = obj.GetComponent<AdvancedAds>();
                    }
                }



                if (instance == null)
                {
                    GameObject client = new GameObject("AdvancedAds");
                    instance = client.AddComponent<AdvancedAds>();
                    instance.debug_logs_enabled = false;
                }

                if (instance != null)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }

            }

            return instance;
        }
    }
    #endregion

    #region ads_variables

    private bool try_show_admob;

    #endregion

    #region adsMethods

    public static bool getAdsEnabled()
    {
        if (ConnectionChecker.isConnectedToInternet() && PrefsKeysMain.getAdsEnabled())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cooldowns are 45 seconds before any ad has been shown this session and 75 afterwards,
    /// counted from the last timestamp; e.g. with Init at time 0, a call at 30 shows nothing, while
    /// a call at 50 tries a video.
    /// </summary>
    public void showAd(bool canShowVideo = true)
    {
        bool isFirstLaunch = PrefsKeysMain.getFirstLaunch();

        // Reset so the check below can tell whether the interstitial path was attempted during
        // this call.
        try_show_admob = false;
        showDebugLog("show ad method");


        float video_cooldown = 9000;
        float ad_cooldown = 9000;


        if (isFirstLaunch && first_impression)
        {
            ad_cooldown = 75;
            video_cooldown = 75;
        }




        if (first_impression)
        {
            ad_cooldown = 45;
            video_cooldown = 45;

        }
        else
        {
            ad_cooldown = 75;
            video_cooldown = 75;
        }


        tryToShowAd(ad_cooldown, video_cooldown, canShowVideo);


        // Neither a video nor an interstitial attempt happened, typically because both cooldowns
        // are still running.
        if (!try_show_admob)
        {
            videoNotifyExternalSingletons();
        }

    }

    /// <summary>
    /// A ready video wins and ends the call; otherwise the interstitial is tried only if its own
    /// cooldown has passed, even when video was skipped by canShowVideo.
    /// </summary>
    private void tryToShowAd(float videoThreshold, float interstitialThreshold, bool canShowVideo = true)
    {
        if (canShowVideo && checkThresholdAndShowVideo(videoThreshold))
        {
            return;
        }
        if (Time.time - ad_time_stamp > interstitialThreshold)
        {
            try_show_admob = true;
            showInterstitial();
        }
    }

    /// <summary>
    /// Returns true only when the cooldown has passed and Unity Ads reported ready, so false covers
    /// both "too soon" and "not ready".
    /// </summary>
    private bool checkThresholdAndShowVideo(float threshold)
    {

        showDebugLog("checkThresholdVideo");
        if (Time.time - video_time_stamp > threshold)
        {
            showDebugLog("checkThresholdVideo. threshold correct");

            bool try_show_result = showVideo();

            if (!try_show_result)
            {
                showDebugLog("checkThresholdVideo. wrond result - show interstitial");

                return false;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets try_show_admob as well, so the failed-video callback path also counts as an
    /// interstitial attempt.
    /// </summary>
    private void showInterstitial()
    {
        try_show_admob = true;
        if (admob_interstitial_loaded)
        {
            showDebugLog("try show admob interstitial loaded");

            // No timestamp or loaded flag is changed here; OnAdMobInterstitialsOpen updates both
            // once the ad opens.
            GoogleMobileAd.ShowInterstitialAd();
        }
        else
        {
            videoNotifyExternalSingletons();
        }
    }

    private bool showVideo()
    {
        showDebugLog("show video method");


        if (UnityAds.isReady())
        {
            showDebugLog("unity ad is ready");

            showUnityAd();

            return true;
        }
        else
        {
            return false;
        }

    }

    private void showUnityAd()
    {

        ShowOptions options = new ShowOptions();
        options.pause = true;
        // Any result other than Failed, including Skipped, counts as shown and restarts both
        // cooldowns; Failed falls back to the AdMob interstitial without touching the timestamps.
        options.resultCallback = result =>
        {
            if (result == UnityEngine.Advertisements.ShowResult.Failed)
            {
                showInterstitial();
            }
            else
            {
                video_time_stamp = Time.time;
                ad_time_stamp = Time.time;

                first_impression = false;
                videoNotifyExternalSingletons();
            }
       showDebugLog("UnityAd response LOG " + result.ToString());
        };
        // unity ads.
        UnityAds.Show(null, options);




    }

    private void videoNotifyExternalSingletons()
    {
    }

    /// <summary>
    /// Runs from InvokeRepeating by name, so renaming it silently stops the retries; it reloads
    /// only while no interstitial is held.
    /// </summary>
    private void tryToLoadAdMobInterstitial()
    {

        if (!admob_interstitial_loaded)
        {
            initAdmobAds();
        }
    }

    private void tryToLoadUnityAd()
    {
        initUnityAds();
    }


    #endregion

    private void Awake()
    {
        DontDestroyOnLoad(this);

        Init();
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Timestamps start at the current time, so the first ad can't appear until the first cooldown
    /// has elapsed after Init.
    /// </summary>
    public void Init()
    {
        ad_time_stamp = Time.time;
        video_time_stamp = Time.time;

        initAdmob();
        initUnityAds();

        // AdMob retries start after 10 seconds and repeat every 25; Unity Ads after 20 and every
        // 30.
        InvokeRepeating("tryToLoadAdMobInterstitial", 10.0F, 25.0F);
        InvokeRepeating("tryToLoadUnityAd", 20.0F, 30.0F);
    }

    #region ads_init

    #region Admob

    private void initAdmob()
    {
        admob_interstitial_loaded = false;

        initAdmobAds();
    }

    /// <summary>
    /// Listeners are attached only in the branch that first initializes the plugin, so later calls
    /// just request another load and never register handlers twice.
    /// </summary>
    private void initAdmobAds()
    {
        //You MUST call Init before using any of the API
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnAdMobInterstitialsLoaded);
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_opened", OnAdMobInterstitialsOpen);
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", OnAdMobInterstitialsClosed);
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_failed_loading", OnAdMobInterstitialsFailedLoading);

            GoogleMobileAd.LoadInterstitialAd();
        }
        else
        {
            if (!admob_interstitial_loaded)
            {
                GoogleMobileAd.LoadInterstitialAd();
            }
        }
    }


    #endregion

    #region UnityAds

    /// <summary>
    /// Initialization is requested only once per session; later calls from the repeating timer only
    /// log when ads are already initialized.
    /// </summary>
    private void initUnityAds()
    {
        showDebugLog("Unity ads initUnityAds");
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;


            if (!Advertisement.isInitialized)
            {
                Advertisement.debugLevel = Advertisement.DebugLevel.Debug;
                Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
            }
            else
            {
                showDebugLog("Unity ads initUnityAds : ads is initialized");
            }
        }
        else
        {
            showDebugLog("Platform not supported");
        }
    }

    #endregion

    #endregion

    #region intersitials_events

    private void OnAdMobInterstitialsLoaded()
    {
        admob_interstitial_loaded = true;
        showDebugLog("admob interstitial loaded");
    }

    /// <summary>
    /// Opening consumes the loaded interstitial and restarts only the interstitial cooldown,
    /// leaving the video cooldown as it was.
    /// </summary>
    private void OnAdMobInterstitialsOpen()
    {
        ad_time_stamp = Time.time;

        admob_interstitial_loaded = false;
        first_impression = false;

        showDebugLog("admob interstitial open");
    }

    /// <summary>
    /// Clears the flag again so the next repeating load request fetches a fresh interstitial.
    /// </summary>
    private void OnAdMobInterstitialsClosed()
    {
        videoNotifyExternalSingletons();

        admob_interstitial_loaded = false;

        showDebugLog("admob interstitial closed");
    }

    private void OnAdMobInterstitialsFailedLoading()
    {
        videoNotifyExternalSingletons();

        admob_interstitial_loaded = false;

        showDebugLog("admob interstitial failed loading");
    }

    #endregion

    void OnDisable()
    {
    }

    #region logs

    private void showDebugLog(string message)
    {
        if (debug_logs_enabled)
        {
            Debug.Log(message);
        }

    }

    #endregion

    /// <summary>
    /// Pushes cooldowns forward for ads shown elsewhere; extraTime lengthens the wait, e.g. at time
    /// 100 with extraTime 30 and a 75-second cooldown, the next ad is allowed after 205. A
    /// non-video call leaves the video timestamp untouched.
    /// </summary>
    public void SaveAdShown(bool isVideo, float extraTime = 0)
    {
        ad_time_stamp = Time.time + extraTime;
        if (isVideo)
        {
            video_time_stamp = Time.time + extraTime;
        }
    }

}
