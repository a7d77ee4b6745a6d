/*
 * Runs a self-hosted ad system that downloads ad descriptions as JSON, decides which ads are
 * eligible, caches their images under the persistent data path and shows them as interstitials or
 * banners. Downloaded JSON passes through saveAdInfo into inHouseAds. processAdData then applies
 * the eligibility rules, and locateOrDownloadGraphics fetches any missing images. Once an ad's
 * images are ready, its ID joins a priority-ordered queue. checkIfShouldShowAd polls on a timer
 * and shows the head of each queue when the scene, the timing window and the feedback GUI allow
 * it. Display and click handlers record counts in prefs, report to analytics, re-run processAdData
 * and recompute the next allowed display time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Persistent singleton component. Each ad is tracked twice: as an InHouseAdData in inHouseAds, and
/// as its ID string in the two display queues.
/// </summary>
public class InHouseAdController : MonoBehaviour {

    /// <summary>
    /// Backing field for Instance; disableAllAds resets it to null so the next access builds a
    /// fresh controller.
    /// </summary>
    static InHouseAdController instance = null;
    /// <summary>
    /// Lazily finds an existing controller in the scene or creates one on a new GameObject, keeps
    /// it across scene loads and starts the polling loop. StartInHouseAds runs only on the access
    /// that fills the null field, so later accesses just return the cached object.
    /// </summary>
    public static InHouseAdController Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<InHouseAdController>();
                if (instance == null) {
                    instance = new GameObject("InHouseAdController").AddComponent<InHouseAdController>();
                }
                if (instance != null) {
                    DontDestroyOnLoad(instance.gameObject);
                }
                instance.StartInHouseAds();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every parsed ad entry. The display queues and currentlyShowing indices refer into this list,
    /// by ID and by position respectively.
    /// </summary>
    public List<InHouseAdData> inHouseAds;

    /// <summary>
    /// IDs of ads whose interstitial is eligible and whose images are ready, kept in ascending
    /// priority number by addActiveCampaign. Only element 0 is ever considered for display.
    /// </summary>
    public List<string> activeInHouseAdsInterstitials = new List<string>();
    public List<string> activeInHouseAdsBanners = new List<string>();

    /// <summary>
    /// Scenes in which loading a level may trigger recheckAllData, subject to the
    /// timeBetweenDataChecks throttle in OnLevelWasLoaded.
    /// </summary>
    [System.NonSerialized]
    public List<string> levelNamesWhenRecheckAdData = new List<string>{ "MainMenu", "CatCustomization", "ChooseLevel"};
    /// <summary>
    /// Holds the most recent object saveAdInfo started filling, even if parsing stopped early on a
    /// missing key.
    /// </summary>
    [System.NonSerialized]
    public InHouseAdData tempAdData;

    public float adCheckPeriod = 1f; // how often (in seconds) will game check if an ad should be shown (timing conditions)

    /// <summary>
    /// Minimum seconds between two level-load-triggered rechecks of all ad data.
    /// </summary>
    public float timeBetweenDataChecks = 60f;
    /// <summary>
    /// Starts far in the past so the first qualifying level load always passes the throttle: at
    /// Time.time 30, 30 - (-999) = 1029 &gt; 60.
    /// </summary>
    private float lastRecheckTime = -999f;

    /// <summary>
    /// When true, the scene named TEST_SCENE_NAME passes both scene checks in checkIfShouldShowAd,
    /// whatever the ad's scene lists say.
    /// </summary>
    public static bool TEST_SCENE = true;
    public static string TEST_SCENE_NAME = "TestInHouseAds";

    public bool checkAdOnLevelLoaded = true;
    public float showBannerOnLeveloadedDelay = 1f; // how long the banner should wait before shwoing when the level is loaded

    public float timeLastAdShownInterstitial = 0f; // for display frequency
    public float timeLastAdShownBanner = 0f; // for display frequency
    public float timeLastLevelLoaded = 0f; // for showing banners x second after level load


    public int interstitialShownCountThisLaunch = 0;
    public int bannerShownCountThisLaunch = 0;

    /// <summary>
    /// Compared against Time.time before a banner may show. recheckTimingConditions replaces it
    /// with a real time, or with Time.time + 999999 while the banner queue is empty.
    /// </summary>
    public float nextBannerDisplayPossibleTime = 9999999f; // if no banner is loaded
    public float nextInterstitialDisplayPossibleTime = 9999999f; // if no interstitial is loaded

    // UI elements
    public bool isDisplayingInterstitial = false;
    public bool isDisplayingInterstitialFromBanner = false;
    public bool isDisplayingBanner = false;
    /// <summary>
    /// Both indices are -1 until saveAdShown sets them, and they are not reset when an ad closes.
    /// The click handlers read them to know which ad was clicked.
    /// </summary>
    public int currentlyShowingInterstitial = -1; // index to this.inHouseAds
    public int currentlyShowingBanner = -1; // index to this.inHouseAds

    public string currentlyShowingInterstitialTexture = "unknown";
    public string currentlyShowingbannerTexture = "unknown";

    // extra things
    public float extraTimeSavedAsVideo = 45f; // how much will video time be extended 

    /// <summary>
    /// Cancels every pending Invoke on this component, then restarts the polling loop. The -1
    /// timestamps tell recheckTimingConditions that nothing has been shown yet, so the first
    /// display waits for timeFromAppLaunch instead of timeBetweenDisplays.
    /// </summary>
    public void StartInHouseAds() {
        CancelInvoke();

        checkIfShouldShowAd();
        timeLastAdShownInterstitial = -1f;
        timeLastAdShownBanner = -1f;
    }

    /// <summary>
    /// Periodic check that runs via Invoke every adCheckPeriod seconds. Only the head of each queue
    /// is tested: its processed flags, then the current scene, then the time window, then whether
    /// the feedback GUI is loaded. An interstitial is tried first, and a banner only if neither
    /// kind is on screen afterwards. Cancelling first keeps external calls (level load, resume)
    /// from stacking a second schedule.
    /// </summary>
    public void checkIfShouldShowAd() {
        CancelInvoke("checkIfShouldShowAd");

        // Returning here also skips the re-Invoke at the end, so polling continues only when
        // something else calls this method again.
        if (!ConnectionChecker.isConnectedToInternet())
            return;

        // Queue entries are IDs; getAdDataIndexFromId turns the head ID back into a position in
        // inHouseAds.
        if(!isDisplayingInterstitial && activeInHouseAdsInterstitials.Count > 0) {
            InHouseAdData adData = this.inHouseAds[getAdDataIndexFromId(activeInHouseAdsInterstitials[0])];
            // check for processed data conditions
            if(adData.processedData.isActive && adData.processedData.isInterstitialActive) {
                // The scene matches if the ad lists the current level, the test scene is active,
                // the ad lists "ALL", or the ad lists the name of the current special event.
                if ((adData.serverData.scenesInterstitialAvailable.Contains(Application.loadedLevelName)
                    || (Application.loadedLevelName == TEST_SCENE_NAME && TEST_SCENE)
                    || (adData.serverData.scenesInterstitialAvailable.Contains("ALL"))
                    || (adData.serverData.scenesInterstitialAvailable.Contains(InHouseAdDisplaySettings.Instance.CurrentSpecialEvent)))
                ) {
                    // The interstitial shows only once Time.time reaches the window computed in
                    // recheckTimingConditions, for example 480 when the last one closed at 300 and
                    // timeBetweenDisplays is 180.
                    if (Time.time >= nextInterstitialDisplayPossibleTime) {
                        if (InfoFeedback.Instance != null && InfoFeedback.Instance.checkIfFeedbackGuiLoaded()) {
                            showInHouseAdInterstitial(adData, false);
                        }
                    }
                }
            }
        }

        // Banners additionally require that no interstitial is showing, which also covers one
        // opened a moment ago by the block above.
        if(!isDisplayingInterstitial && !isDisplayingBanner && activeInHouseAdsBanners.Count > 0) {
            InHouseAdData adData = this.inHouseAds[getAdDataIndexFromId(activeInHouseAdsBanners[0])];
            // this banner is the highest on the list and check for processed data conditions
            if(adData.processedData.isActive && adData.processedData.isBannerActive) {
                if ((adData.serverData.scenesBannerAvailable.Contains(Application.loadedLevelName)
                    || (Application.loadedLevelName == TEST_SCENE_NAME && TEST_SCENE)
                    || (adData.serverData.scenesBannerAvailable.Contains("ALL"))
                    || (adData.serverData.scenesBannerAvailable.Contains(InHouseAdDisplaySettings.Instance.CurrentSpecialEvent)))
                ) {
                    Debug.Log("checkIfShouldShowAd - check time");
                    // Besides the display window, a banner also waits showBannerOnLeveloadedDelay
                    // seconds after the last level load (loaded at 10 with delay 1: not before
                    // 11).
                    if (Time.time >= nextBannerDisplayPossibleTime && Time.time > timeLastLevelLoaded + showBannerOnLeveloadedDelay) {
                        if (InfoFeedback.Instance != null && InfoFeedback.Instance.checkIfFeedbackGuiLoaded()) {
                            showInHouseAdBanner(adData, false);
                        }
                    }
                }
            }
        }

        // Re-arms the loop. Every path that does not return early reaches this line.
        Invoke("checkIfShouldShowAd", adCheckPeriod);
    }

    /// <summary>
    /// Picks the next banner image in rotation for this ad, loads it from disk and, only if loading
    /// succeeded, shows it and records the display.
    /// </summary>
    private void showInHouseAdBanner(InHouseAdData adData, bool clickedFromBanner) {
        if (!ConnectionChecker.isConnectedToInternet())
            return;

        // Rotation: the index after the last one stored for this ad, wrapped by the number of
        // ready images. If the last shown index was 2 and 3 images are ready, (2 + 1) % 3 = 0, so
        // the first image is shown again.
        int showIndex = PrefsKeysInHouseAds.getLastShownIndex(adData.serverData.ID, false);
        showIndex++;
        showIndex = showIndex % adData.processedData.textureBannerActivePaths.Count;
        string bannerTexture = getTexturePath(adData.processedData.textureBannerActivePaths, showIndex);

        currentlyShowingbannerTexture = getTextureNameFromPath(bannerTexture);

        // LoadImage returns null when the file is missing, in which case nothing is shown or
        // recorded.
        Texture2D textureToShow = LoadImage(bannerTexture);

        if (textureToShow != null) {
            actualShowBanner(textureToShow);
            saveAdShown(false, adData, showIndex, currentlyShowingbannerTexture);
        }
    }

    /// <summary>
    /// Strips the persistent data path prefix, turning a full cached path back into the bare
    /// picture name used in analytics reports.
    /// </summary>
    private string getTextureNameFromPath(string path) {
        return path.Replace(Application.persistentDataPath + "/", string.Empty);
    }

    /// <summary>
    /// Same rotation and load as the banner path, using the interstitial image list and its own
    /// stored index. clickedFromBanner is passed on so saveAdShown reports the display as a
    /// banner-originated interstitial.
    /// </summary>
    private void showInHouseAdInterstitial(InHouseAdData adData, bool clickedFromBanner) {
        if (!ConnectionChecker.isConnectedToInternet())
            return;

        int showIndex = PrefsKeysInHouseAds.getLastShownIndex(adData.serverData.ID, true);
        showIndex++;
        showIndex = showIndex % adData.processedData.textureInterstitialActivePaths.Count;
        string interstitialTexture = getTexturePath(adData.processedData.textureInterstitialActivePaths, showIndex);

        currentlyShowingInterstitialTexture = getTextureNameFromPath(interstitialTexture);

        Texture2D textureToShow = LoadImage(interstitialTexture);

        if (textureToShow != null) {
            actualShowInterstitial(textureToShow);
            saveAdShown(true, adData, showIndex, currentlyShowingInterstitialTexture, clickedFromBanner);
            // An interstitial replaces any visible banner; closeBanner also timestamps the banner
            // and recomputes timing.
            if (isDisplayingBanner)
                closeBanner();
        }
    }

    /// <summary>
    /// Handles a tap on the showing interstitial: opens the Android target URL and records the
    /// click in prefs, including the highest clicked priority for the target game. It then reports
    /// the click under either the banner or the interstitial event, depending on how the ad was
    /// opened. Finally the ad is removed from both queues and every ad is re-evaluated.
    /// </summary>
    public void interstitialClicked() {
        if (currentlyShowingInterstitial < 0 || currentlyShowingInterstitial > inHouseAds.Count)
            return;

        string url = this.inHouseAds[currentlyShowingInterstitial].serverData.targetUrlAndroid;
        // The Android target URL is opened whatever the platform; targetUrlIOS is parsed by
        // saveAdInfo but not read in this method.
        Application.OpenURL(url);

        PrefsKeysInHouseAds.addAdClickedCnt(this.inHouseAds[currentlyShowingInterstitial].serverData.ID, true);
        PrefsKeysInHouseAds.setHighestPriorityClickedIfPossible(this.inHouseAds[currentlyShowingInterstitial].serverData.targetGameName, this.inHouseAds[currentlyShowingInterstitial].serverData.priority);
        if (isDisplayingInterstitialFromBanner) {
            AnalyticsController.reportInHouseAdBanner(
                this.inHouseAds[currentlyShowingInterstitial].serverData.ID,
                this.inHouseAds[currentlyShowingInterstitial].serverData.targetGameName,
                true,
                true,
                this.currentlyShowingInterstitialTexture,
                (InHouseAdDisplaySettings.Instance.CurrentSpecialEvent != string.Empty) ? InHouseAdDisplaySettings.Instance.CurrentSpecialEvent : "NONE"
            );
        
        } else {
            AnalyticsController.reportInHouseAdInterstitial(
                this.inHouseAds[currentlyShowingInterstitial].serverData.ID,
                this.inHouseAds[currentlyShowingInterstitial].serverData.targetGameName,
                true,
                this.currentlyShowingInterstitialTexture,
                (InHouseAdDisplaySettings.Instance.CurrentSpecialEvent != string.Empty) ? InHouseAdDisplaySettings.Instance.CurrentSpecialEvent : "NONE"
            );
        }

        // Deactivating before recheckAllData matters less than the recorded click: processAdData
        // rejects any ad whose clicked interstitial count is above zero, so the ad stays out after
        // the recheck.
        desactivateAd(this.inHouseAds[currentlyShowingInterstitial].serverData.ID);

        // Rebuilds both queues from scratch, so the clicked priority now filters other ads for the
        // same target game too.
        recheckAllData();
    }

    /// <summary>
    /// Empties both queues and runs processAdData on every ad, which re-queues each eligible one as
    /// its images are found ready. Also stamps lastRecheckTime for the level-load throttle.
    /// </summary>
    public void recheckAllData() {
        this.lastRecheckTime = Time.time;

        // RemoveRange(0, Count) clears the list in place, so any other holder of the same list
        // sees it emptied.
        if(this.activeInHouseAdsBanners != null)
            this.activeInHouseAdsBanners.RemoveRange(0, activeInHouseAdsBanners.Count);
        if (this.activeInHouseAdsInterstitials != null)
            this.activeInHouseAdsInterstitials.RemoveRange(0, activeInHouseAdsInterstitials.Count);

        // With no ad data the queues stay empty and the next recheckTimingConditions pushes both
        // windows roughly 999999 seconds ahead.
        if(this.inHouseAds == null || this.inHouseAds.Count <1) {
            return;
        }
        for(int i=0; i<this.inHouseAds.Count; i++) {
            processAdData(i);
        }
    }

    /// <summary>
    /// Called when the interstitial is dismissed. Stamping the close time makes the next
    /// interstitial wait timeBetweenDisplays from now.
    /// </summary>
    public void interstitialClosed() {
        isDisplayingInterstitial = false;
        isDisplayingInterstitialFromBanner = false;
        timeLastAdShownInterstitial = Time.time;
        recheckTimingConditions();
    }

    /// <summary>
    /// The "b" key simulates a banner tap while a banner is visible.
    /// </summary>
    void Update() {
        if(Input.GetKeyDown("b") && isDisplayingBanner) {
            bannerClicked();
        }
    }

    /// <summary>
    /// Handles a tap on the banner by opening the same ad's interstitial in place of an external
    /// link.
    /// </summary>
    public void bannerClicked() {
        // Closing first records the banner close time and clears isDisplayingBanner before any
        // early return.
        closeBanner();

        if (currentlyShowingBanner < 0 || currentlyShowingBanner > inHouseAds.Count)
            return;

        PrefsKeysInHouseAds.addAdClickedCnt(this.inHouseAds[currentlyShowingBanner].serverData.ID, false);
        AnalyticsController.reportInHouseAdBanner(
            this.inHouseAds[currentlyShowingBanner].serverData.ID,
            this.inHouseAds[currentlyShowingBanner].serverData.targetGameName,
            true,
            false,
            this.currentlyShowingbannerTexture,
            (InHouseAdDisplaySettings.Instance.CurrentSpecialEvent != string.Empty)? InHouseAdDisplaySettings.Instance.CurrentSpecialEvent : "NONE"
        );

        // The interstitial opened here is marked as coming from a banner, so its display and any
        // click are reported as banner events.
        showInHouseAdInterstitial(this.inHouseAds[currentlyShowingBanner], true);
    }

    /// <summary>
    /// Hides the banner if the feedback GUI is loaded and restarts the banner interval from now.
    /// </summary>
    public void closeBanner() {
        isDisplayingBanner = false;
        if (InfoFeedback.Instance != null && InfoFeedback.Instance.checkIfFeedbackGuiLoaded()) {
            InfoFeedback.Instance.hideInHouseAd_Banner();
        }
        // With timeBetweenDisplaysBanner of 60 and a close at 200, recheckTimingConditions sets
        // the next banner window to 260.
        timeLastAdShownBanner = Time.time;
        recheckTimingConditions();
    }

    /// <summary>
    /// Records that an ad was displayed. It stores the rotation index and display count in prefs,
    /// sets the display flags, timestamps and current index, and reports to analytics. It then
    /// removes the ad from both queues and re-runs processAdData, so the ad returns only if it is
    /// still eligible under the incremented counts.
    /// </summary>
    private void saveAdShown(bool isInterstitial, InHouseAdData adData, int shownIndex, string texname, bool isInterstitialFromBanner = false) {
        
        // The stored index is what the next show* call increments to rotate images.
        PrefsKeysInHouseAds.setLastShownIndex(adData.serverData.ID, shownIndex, isInterstitial);
        PrefsKeysInHouseAds.addAdDisplayedCnt(adData.serverData.ID, isInterstitial);

        if(isInterstitial) {
            timeLastAdShownInterstitial = Time.time;

            // For ads flagged this way, the display is also passed to AdvancedAds as a non-video
            // ad, with extraTimeSavedAsVideo as the extra time.
            if (adData.serverData.saveTimeAsInterstitial) {
                AdvancedAds.Instance.SaveAdShown(false, extraTimeSavedAsVideo);
            }

            // Must be set before the click handler runs, because interstitialClicked branches on
            // it to pick the analytics event.
            isDisplayingInterstitialFromBanner = isInterstitialFromBanner;
            isDisplayingInterstitial = true;

            if (isDisplayingInterstitialFromBanner) {
                AnalyticsController.reportInHouseAdBanner(
                    adData.serverData.ID,
                    adData.serverData.targetGameName,
                    false,
                    true,
                    texname,
                    (InHouseAdDisplaySettings.Instance.CurrentSpecialEvent != string.Empty) ? InHouseAdDisplaySettings.Instance.CurrentSpecialEvent : "NONE"
                );
            } else {
                AnalyticsController.reportInHouseAdInterstitial(
                    adData.serverData.ID,
                    adData.serverData.targetGameName,
                    false,
                    texname,
                    (InHouseAdDisplaySettings.Instance.CurrentSpecialEvent != string.Empty) ? InHouseAdDisplaySettings.Instance.CurrentSpecialEvent : "NONE"
                );
            }

            // Set last so that checkIfAllGraphicsReady, reached through processAdData below, can
            // see this ad is the one currently showing and apply
            // allowMixingInterstitialWithLowerPriority.
            currentlyShowingInterstitial = getAdDataIndexFromId(adData.serverData.ID);
        }
        else {
            timeLastAdShownBanner = Time.time;

            isDisplayingBanner = true;
            currentlyShowingBanner = getAdDataIndexFromId(adData.serverData.ID);
            
            AnalyticsController.reportInHouseAdBanner(
                    adData.serverData.ID,
                    adData.serverData.targetGameName,
                    false,
                    false,
                    texname,
                    (InHouseAdDisplaySettings.Instance.CurrentSpecialEvent != string.Empty) ? InHouseAdDisplaySettings.Instance.CurrentSpecialEvent : "NONE"
            );
        }

        // Dropping the ID from both queues lets processAdData re-insert it at a freshly computed
        // position. When it is the showing ad and mixing is allowed, that position is the end of
        // the queue.
        activeInHouseAdsInterstitials.Remove(adData.serverData.ID);
        activeInHouseAdsBanners.Remove(adData.serverData.ID);
        // For a banner display currentlyShowingInterstitial may still be -1, which processAdData
        // ignores before the banner index is processed.
        processAdData(currentlyShowingInterstitial);
        if(!isInterstitial)
            processAdData(currentlyShowingBanner);

        // Recomputes both display windows from the new queue heads and the fresh timestamps.
        recheckTimingConditions();
    }

    /// <summary>
    /// Hands the texture to the feedback GUI; callers have already confirmed the texture is not
    /// null.
    /// </summary>
    private void actualShowInterstitial(Texture2D textureToShow) {
        InfoFeedback.Instance.showInHouseAd_Interstitial(textureToShow);
    }

    /// <summary>
    /// Displays the banner texture through the feedback GUI. The scene's anchor is looked up, but
    /// only the texture is passed to the GUI.
    /// </summary>
    private void actualShowBanner(Texture2D textureToShow) {
        string currScene = Application.loadedLevelName;
        BannerAnchor anchor = InHouseAdDisplaySettings.Instance.getBannerAnchorForSceneOrOverrideWithEvent(currScene);
        InfoFeedback.Instance.showInHouseAd_Banner(textureToShow);
    }
    
    /// <summary>
    /// Returns "error" for a null or empty list. That path does not exist on disk, so LoadImage
    /// returns null and nothing is shown.
    /// </summary>
    private string getTexturePath(List<string> paths, int showIndex) {
        if (paths == null || paths.Count < 1)
            return "error";

        return paths[showIndex];
    }

    /// <summary>
    /// Starts one parallel download per URL. Each result is merged into inHouseAds independently,
    /// in whatever order the responses arrive.
    /// </summary>
    public void loadAdData(List<string> adDataUrls) {
        for(int i=0; i<adDataUrls.Count; i++) {
            AnalyticsController.reportInHouseAdLoadAdDataAttempt(getFilenameFromUrl( adDataUrls[i]));
            StartCoroutine(downloadAdInfo(adDataUrls[i]));
        }
    }

    /// <summary>
    /// Coroutine that polls the request once per frame until it finishes, then parses the body as
    /// JSON and merges it through saveAdInfo.
    /// </summary>
    private IEnumerator downloadAdInfo(string url) {
        WWW www = new WWW (url);
        // Logs on every frame while the request is pending.
        while (!www.isDone) {
            Debug.Log("!www");
            yield return null;
        }

        // A null error counts as success; the success event is reported even when saveAdInfo later
        // rejects the data for a missing key.
        if(www.error == null) {
            string responseData = www.text;
            Debug.Log("============= AD DATA response: " + responseData);
            JsonData jsonData = JsonMapper.ToObject(responseData);
            if(jsonData != null) {
                saveAdInfo(jsonData);
            }
            AnalyticsController.reportInHouseAdLoadAdDataSuccess(url);
        }
        else {
            AnalyticsController.reportInHouseAdLoadAdDataFailure(url);
            Debug.LogError("Error loading In House Ad Info : " + www.error + " at url : " + www.url);
        }
    }


    /// <summary>
    /// Returns the text after the last '/': "a/b/ads.json" gives "ads.json". Split always returns
    /// at least one element, so a URL without slashes comes back unchanged.
    /// </summary>
    private string getFilenameFromUrl(string url) {
        string[] split = url.Split(new char[] { '/' });
        if (split.Length > 0) {
            url = split[split.Length - 1];
        }
        return url;
    }


    /// <summary>
    /// Linear search by server ID; returns the first match, or null when the list is empty or the
    /// ID is absent.
    /// </summary>
    private InHouseAdData getAdDataFromId(string id) {
        if(this.inHouseAds == null || this.inHouseAds.Count < 1) {
            return null;
        }
        for(int i=0; i< this.inHouseAds.Count; i++) {
            if(this.inHouseAds[i].serverData.ID == id) {
                return this.inHouseAds[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same search returning the position; -1 when the ID is not found. Callers that index
    /// inHouseAds directly with the result depend on the ID being present.
    /// </summary>
    private int getAdDataIndexFromId(string id) {
        if(this.inHouseAds == null || this.inHouseAds.Count <1) {
            return -1;
        }
        for(int i=0; i< this.inHouseAds.Count; i++) {
            if(this.inHouseAds[i].serverData.ID == id) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Copies one ad's JSON fields into an InHouseAdData. Every key from targetGameName to
    /// maxClickedCountBanner is required, and parsing stops at the first missing one. A new entry
    /// joins inHouseAds only once "conditions" is present too. Numeric flags count as true only
    /// when they parse to exactly 1.
    /// </summary>
    private void saveAdInfo(JsonData jsonData) {
        string id;
        // The dictionary view is used only for key-presence checks; values are read from jsonData
        // itself.
        var dict = BrainCloudJsonHelper.getDictionaryFromJsonData(jsonData);
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "ID")) {
            id = jsonData["ID"].ToString();
        }
        else {
            return;
        }
        // When the ID already exists, newAdData below is the very object stored in inHouseAds, so
        // each field assignment updates the stored ad in place even if a later key is missing.
        int currListOffset = getAdDataIndexFromId(id);
        InHouseAdData newAdData = getAdDataFromId(id);
        if(newAdData == null) {
            newAdData = new InHouseAdData();
            newAdData.serverData = new InHouseAdData.InHouseAdServerData();
            newAdData.processedData = new InHouseAdData.InHouseAdProcessedData();
        }
        // Exposes the object being filled before any early return.
        tempAdData = newAdData;

        // Comma lists such as scene and texture names go through separateListOfStringsWithComma,
        // which drops empty items; int.Parse and float.Parse throw on malformed numbers.
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "targetGameName")) {
            newAdData.serverData.targetGameName = jsonData["targetGameName"].ToString();
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "ID")) {
            newAdData.serverData.ID = jsonData["ID"].ToString();
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "priority")) {
            newAdData.serverData.priority = int.Parse(jsonData["priority"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "allowMixingInterstitialWithLowerPriority")) {
            newAdData.serverData.allowMixingInterstitialWithLowerPriority = int.Parse(jsonData["allowMixingInterstitialWithLowerPriority"].ToString()) == 1;
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "allowMixingBannerWithLowerPriority")) {
            newAdData.serverData.allowMixingBannerWithLowerPriority = int.Parse(jsonData["allowMixingBannerWithLowerPriority"].ToString()) == 1;
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "texturesBaseUrl")) {
            newAdData.serverData.texturesBaseUrl = jsonData["texturesBaseUrl"].ToString();
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "textureInterstitialNames")) {
            newAdData.serverData.textureInterstitialNames = this.separateListOfStringsWithComma(jsonData["textureInterstitialNames"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "textureBannerNames")) {
            newAdData.serverData.textureBannerNames = this.separateListOfStringsWithComma(jsonData["textureBannerNames"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "scenesInterstitialAvailable")) {
            newAdData.serverData.scenesInterstitialAvailable = this.separateListOfStringsWithComma(jsonData["scenesInterstitialAvailable"].ToString());
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "scenesBannerAvailable")) {
            newAdData.serverData.scenesBannerAvailable = this.separateListOfStringsWithComma(jsonData["scenesBannerAvailable"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "showFreeUsers")) {
            newAdData.serverData.showFreeUsers = int.Parse(jsonData["showFreeUsers"].ToString()) == 1;
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "showPaidUsers")) {
            newAdData.serverData.showPaidUsers = int.Parse(jsonData["showPaidUsers"].ToString()) == 1;
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "targetUrlIOS")) {
            newAdData.serverData.targetUrlIOS = jsonData["targetUrlIOS"].ToString();
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "targetUrlAndroid")) {
            newAdData.serverData.targetUrlAndroid = jsonData["targetUrlAndroid"].ToString();
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "timeFromAppLaunch")) {
            newAdData.serverData.timeFromAppLaunch = float.Parse(jsonData["timeFromAppLaunch"].ToString());
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "timeBetweenDisplays")) {
            newAdData.serverData.timeBetweenDisplays = float.Parse(jsonData["timeBetweenDisplays"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "timeFromAppLaunchBanner")) {
            newAdData.serverData.timeFromAppLaunchBanner = float.Parse(jsonData["timeFromAppLaunchBanner"].ToString());
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "timeBetweenDisplaysBanner")) {
            newAdData.serverData.timeBetweenDisplaysBanner = float.Parse(jsonData["timeBetweenDisplaysBanner"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "saveTimeAsInterstitial")) {
            newAdData.serverData.saveTimeAsInterstitial = int.Parse(jsonData["saveTimeAsInterstitial"].ToString()) == 1;
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "timeFromInterstitial")) {
            newAdData.serverData.timeFromInterstitial = float.Parse(jsonData["timeFromInterstitial"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "maxDisplayCountInterstitial")) {
            newAdData.serverData.maxDisplayCountInterstitial = int.Parse(jsonData["maxDisplayCountInterstitial"].ToString());
        }
        else {
            return;
        }

        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "maxDisplayCountBanner")) {
            newAdData.serverData.maxDisplayCountBanner = int.Parse(jsonData["maxDisplayCountBanner"].ToString());
        }
        else {
            return;
        }
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "maxClickedCountBanner")) {
            newAdData.serverData.maxClickedCountBanner = int.Parse(jsonData["maxClickedCountBanner"].ToString());
        }
        else {
            return;
        }

        // Only this branch commits the data: it replaces serverData on the existing entry or
        // appends the new one, creating the list if needed.
        if(BrainCloudJsonHelper.tDictionaryContainsKey(dict, "conditions")) {
            newAdData.serverData.conditions = this.getConditionsFromConditionsList(jsonData["conditions"]);

            // currListOffset comes from before parsing; the bounds test guards against the list
            // having changed size in the meantime.
            if(this.inHouseAds != null && currListOffset >= 0 && this.inHouseAds.Count >= currListOffset + 1) {
                this.inHouseAds[currListOffset].serverData = newAdData.serverData;
            } else {
                if (this.inHouseAds == null) {
                    this.inHouseAds = new List<InHouseAdData>();
                }
                this.inHouseAds.Add(newAdData);
            }
        }

        // Runs even when "conditions" was absent; for a new ID the lookup then returns -1 and
        // processAdData ignores it.
        processAdData(getAdDataIndexFromId(newAdData.serverData.ID));
    }

    /// <summary>
    /// Re-evaluates one ad against the player's state. It resets the flags, then applies the rules
    /// in order. Any failing whole-ad rule deactivates the ad, removes its ID from both queues and
    /// returns. Other rules clear only the banner or interstitial flag. A surviving ad has its
    /// image names queued and handed to locateOrDownloadGraphics; isActive turns true only later,
    /// in checkIfAllGraphicsReady.
    /// </summary>
    private void processAdData(int dataIndex) {
        if(this.inHouseAds == null || dataIndex <0 || dataIndex>= this.inHouseAds.Count) {
            return;
        }

        InHouseAdData adData = this.inHouseAds[dataIndex];
        // isActive starts false while both format flags start true, so the checks below only ever
        // switch flags off.
        adData.processedData.isActive = false;
        adData.processedData.isBannerActive = true;
        adData.processedData.isInterstitialActive = true;



        // Audience gate: the ad must target free users while no in-app purchase is recorded, or
        // paid users while at least one is.
        if( (adData.serverData.showFreeUsers && PrefsKeysMain.getInapsBought(0) == 0) || (adData.serverData.showPaidUsers && PrefsKeysMain.getInapsBought(0) > 0)) {
            // continue
        }
        else {
            desactivateAd(adData.serverData.ID);
            return;
        }
		
      	// With ads disabled in prefs, only ads that also target paid users remain.
      	if(!PrefsKeysMain.getAdsEnabled() && !adData.serverData.showPaidUsers) {
			desactivateAd(adData.serverData.ID);
		    return;
		}

        // check higher priority, already clicked
        if (PrefsKeysInHouseAds.getHighestPriorityClicked(adData.serverData.ID) <= adData.serverData.priority) {
            desactivateAd(adData.serverData.ID);
            return;
        }

        //CONDITIONS
        if (adData.serverData.conditions.minTimeGameplay > 0f && adData.serverData.conditions.minTimeGameplay > PrefsKeysMain.getTotalTimePlayed(0f)) {
            // Minimum gameplay not yet reached: with minTimeGameplay 300 and 250 seconds played,
            // 300 > 250 deactivates the ad. A value of 0 means no minimum.
            desactivateAd(adData.serverData.ID);
            return;
        }
        // Maximum gameplay: the ad stops once total play time reaches the limit (limit 600, played
        // 600 deactivates). 0 means no maximum.
        if (adData.serverData.conditions.maxTimeGameplay > 0f && adData.serverData.conditions.maxTimeGameplay <= PrefsKeysMain.getTotalTimePlayed(0f)) {
            desactivateAd(adData.serverData.ID);
            return;
        }
        //--
        if (PrefsKeysMain.getInapsBought(0) > 0) {
            float timeSinceInapp = PrefsKeysMain.getTotalTimePlayed(0f) - PrefsKeysMain.getLastInappGameplayTime(0f);
			
            if (adData.serverData.conditions.minTimeSinceLastInapp > 0f && adData.serverData.conditions.minTimeSinceLastInapp > timeSinceInapp) {
                desactivateAd(adData.serverData.ID);
                return;
            }
            if (adData.serverData.conditions.maxTimeSinceLastInapp > 0f && adData.serverData.conditions.maxTimeSinceLastInapp <= timeSinceInapp) {
                desactivateAd(adData.serverData.ID);
                return;
            }
        }

        // clicked ? - do not display its interstitial and banner
        if(PrefsKeysInHouseAds.getAdClickedCnt(adData.serverData.ID, true) > 0) {
            // Any recorded interstitial click retires the ad permanently, which is what keeps a
            // clicked ad out after interstitialClicked's recheck.
            desactivateAd(adData.serverData.ID);
            return;
        }
        // check higher priority, already clicked
        if (PrefsKeysInHouseAds.getHighestPriorityClicked(adData.serverData.targetGameName) <= adData.serverData.priority) {
            desactivateAd(adData.serverData.ID);
            return;
        }

        // display counts
        if (PrefsKeysInHouseAds.getAdClickedCnt(adData.serverData.ID, false) > adData.serverData.maxClickedCountBanner && adData.serverData.maxClickedCountBanner > -1) {
            adData.processedData.isBannerActive = false;
        }
        // maxDisplayCount values of -1 mean unlimited. The banner goes off once its display count
        // exceeds the maximum (max 5: off at 6), and also when it has no image names at all.
        if ((adData.serverData.maxDisplayCountBanner < PrefsKeysInHouseAds.getAdDisplayedCnt(adData.serverData.ID, false) && adData.serverData.maxDisplayCountBanner > -1)
            || adData.serverData.textureBannerNames.Count < 1
        ) {
            adData.processedData.isBannerActive = false;
        }

        // An ad with no interstitial images is deactivated entirely, even if it has banner images.
        if (adData.serverData.textureInterstitialNames.Count < 1) {
            desactivateAd(adData.serverData.ID);
            return;
        }
        // Interstitials stop at the maximum itself: with max 3, the third recorded display turns
        // the flag off.
        if ((adData.serverData.maxDisplayCountInterstitial <= PrefsKeysInHouseAds.getAdDisplayedCnt(adData.serverData.ID, true) && adData.serverData.maxDisplayCountInterstitial > -1)) {
            adData.processedData.isInterstitialActive = false;
        }
        // scene available
        if (adData.serverData.scenesInterstitialAvailable.Count < 1) {
            adData.processedData.isInterstitialActive = false;
        }
        // An empty scene list can never match in checkIfShouldShowAd, so that format is switched
        // off here.
        if(adData.serverData.scenesBannerAvailable.Count <1) {
            adData.processedData.isBannerActive = false;
        }


        // check textures and download if neccessary

        // banners
        if(adData.processedData.isBannerActive) {
            if (adData.serverData.textureBannerNames != null) {
                for (int i = 0; i < adData.serverData.textureBannerNames.Count; i++) {
                    adData.processedData.texturesBannerNamesToDownload.Add(adData.serverData.textureBannerNames[i]);
                }
            }
        }


        // The interstitial pending list is recreated on every pass, while banner names are
        // appended to the existing pending list above.
        adData.processedData.textureInterstitialNamesToDownload = new List<string>();
        if (adData.serverData.textureInterstitialNames != null) {
            for (int i = 0; i < adData.serverData.textureInterstitialNames.Count; i++) {
                adData.processedData.textureInterstitialNamesToDownload.Add(adData.serverData.textureInterstitialNames[i]);
            }
        }

        // Writes the same reference back into the list.
        this.inHouseAds[dataIndex] = adData;

        // Runs even if both formats were switched off, so images are still cached for later
        // passes.
        locateOrDownloadGraphics(dataIndex);
    }

    /// <summary>
    /// For each pending image, marks it ready if it is already cached, or starts a download
    /// coroutine. Interstitial images are handled before banner images.
    /// </summary>
    private void locateOrDownloadGraphics(int dataIndex) {
        // The pending names are copied first because saveTextureAsReady removes entries from the
        // pending list, and removing from a list inside its own foreach would throw.
        List<string> namesList = new List<string>();
        foreach (string imageName in this.inHouseAds[dataIndex].processedData.textureInterstitialNamesToDownload) {
            namesList.Add(imageName);
        }

        // Cached images complete synchronously, so checkIfAllGraphicsReady may queue the ad before
        // this loop ends.
        foreach (string imageName in namesList) {
            if (checkIfPictureExists(imageName)) {
                this.saveTextureAsReady(dataIndex, true, imageName);
            } else {
                AnalyticsController.reportInHouseAdLoadGraphicsAttempt(this.inHouseAds[dataIndex].serverData.ID, imageName);
                StartCoroutine(downloadImg(this.inHouseAds[dataIndex].serverData.texturesBaseUrl, imageName, dataIndex, true));
            }
        }
        // Clears the copy so the same list can be reused for the banner pass.
        namesList.RemoveRange(0, namesList.Count);

        // The same copy-then-iterate pattern guards the banner pending list.
        foreach (string imageName in this.inHouseAds[dataIndex].processedData.texturesBannerNamesToDownload) {
            namesList.Add(imageName);
        }

        foreach (string imageName in namesList) {
            if (checkIfPictureExists(imageName)) {
                this.saveTextureAsReady(dataIndex, false, imageName);
            } else {
                AnalyticsController.reportInHouseAdLoadGraphicsAttempt(this.inHouseAds[dataIndex].serverData.ID, imageName);
                StartCoroutine(downloadImg(this.inHouseAds[dataIndex].serverData.texturesBaseUrl, imageName, dataIndex, false));
            }
        }
    }

    /// <summary>
    /// Moves an image from pending to ready by storing its full persistent path, skipping
    /// duplicates, then tests whether the ad's image set is complete.
    /// </summary>
    private void saveTextureAsReady(int dataIndex, bool isInterstitial, string pictureName) {
        string filePath = Application.persistentDataPath + "/" + pictureName;

        if (isInterstitial) {
            if (this.inHouseAds[dataIndex].processedData.textureInterstitialNamesToDownload.Contains(pictureName)) {
                this.inHouseAds[dataIndex].processedData.textureInterstitialNamesToDownload.Remove(pictureName);
            }

            if (!this.inHouseAds[dataIndex].processedData.textureInterstitialActivePaths.Contains(filePath)) {
                this.inHouseAds[dataIndex].processedData.textureInterstitialActivePaths.Add(filePath);
            }
        } else {
            if (this.inHouseAds[dataIndex].processedData.texturesBannerNamesToDownload.Contains(pictureName)) {
                this.inHouseAds[dataIndex].processedData.texturesBannerNamesToDownload.Remove(pictureName);
            }

            if (!this.inHouseAds[dataIndex].processedData.textureBannerActivePaths.Contains(filePath)) {
                this.inHouseAds[dataIndex].processedData.textureBannerActivePaths.Add(filePath);
            }
        }

        checkIfAllGraphicsReady(dataIndex);

    }

    /// <summary>
    /// A failed image leaves the pending list without adding a path. If every image of a kind
    /// fails, its ready list stays empty and that format is never marked loaded.
    /// </summary>
    private void saveTextureAsError(int dataIndex, bool isInterstitial, string pictureName) {
        if (isInterstitial) {
            if (this.inHouseAds[dataIndex].processedData.textureInterstitialNamesToDownload.Contains(pictureName)) {
                this.inHouseAds[dataIndex].processedData.textureInterstitialNamesToDownload.Remove(pictureName);
            }
        } else {
            if (this.inHouseAds[dataIndex].processedData.texturesBannerNamesToDownload.Contains(pictureName)) {
                this.inHouseAds[dataIndex].processedData.texturesBannerNamesToDownload.Remove(pictureName);
            }
        }

        checkIfAllGraphicsReady(dataIndex);

    }

    /// <summary>
    /// An image kind counts as loaded when nothing is pending and at least one path is ready.
    /// Queuing always requires the interstitial images to be loaded; banner readiness is acted on
    /// only inside that branch.
    /// </summary>
    private void checkIfAllGraphicsReady(int dataIndex) {
        // With 3 names, one failing and two succeeding, pending reaches 0 with 2 ready paths, so
        // the interstitial is marked loaded and rotates over those 2.
        if (this.inHouseAds[dataIndex].processedData.textureInterstitialNamesToDownload.Count ==0 && this.inHouseAds[dataIndex].processedData.textureInterstitialActivePaths.Count > 0) {
            this.inHouseAds[dataIndex].processedData.allGraphicsLoadedInterstitial = true;
        }
        if (this.inHouseAds[dataIndex].processedData.texturesBannerNamesToDownload.Count == 0 && this.inHouseAds[dataIndex].processedData.textureBannerActivePaths.Count > 0) {
            this.inHouseAds[dataIndex].processedData.allGraphicsLoadedBanner = true;
        }


        // An ad whose banner images finished first is not queued until its interstitial images are
        // done too.
        if (this.inHouseAds[dataIndex].processedData.allGraphicsLoadedInterstitial) {
            if (this.inHouseAds[dataIndex].processedData.isInterstitialActive || this.inHouseAds[dataIndex].processedData.isBannerActive) {
                this.inHouseAds[dataIndex].processedData.isActive = true;
                if (this.inHouseAds[dataIndex].processedData.isInterstitialActive) {
                    addActiveCampaign(true, this.inHouseAds[dataIndex].serverData.ID, (currentlyShowingInterstitial == dataIndex && this.inHouseAds[dataIndex].serverData.allowMixingInterstitialWithLowerPriority ));
                }
            }

            // Once allGraphicsLoadedBanner is set it is not reset here, so each later image
            // callback for this ad reaches addActiveCampaign again, and its Contains check
            // prevents duplicates.
            if (this.inHouseAds[dataIndex].processedData.allGraphicsLoadedBanner ) {
                if (this.inHouseAds[dataIndex].processedData.isBannerActive) {
                    this.inHouseAds[dataIndex].processedData.isActive = true;
                    addActiveCampaign(false, this.inHouseAds[dataIndex].serverData.ID, (currentlyShowingBanner == dataIndex && this.inHouseAds[dataIndex].serverData.allowMixingBannerWithLowerPriority));
                }
            }
        }
    }

    /// <summary>
    /// Inserts an ID into a queue kept in ascending priority number, after every queued ad of equal
    /// or lower number. An empty queue or placeOnEnd appends it instead, which sends the ad just
    /// shown behind the others.
    /// </summary>
    private void addActiveCampaign(bool isInterstitial, string id, bool placeOnEnd = false) {
        if (isInterstitial) {
            if (!activeInHouseAdsInterstitials.Contains(id)) {
                // placeOnEnd is true only for the ad currently showing when its allowMixing flag
                // is set, so other ads get a turn before it repeats.
                if (activeInHouseAdsInterstitials.Count == 0 || placeOnEnd) {
                    activeInHouseAdsInterstitials.Add(id);
                }else {
                    // The insertion point is one past the last queued ad whose priority number is
                    // not greater. With queue priorities [1, 3, 5] and a new ad of priority 3, the
                    // search returns index 1, so the ID lands at index 2, giving [1, 3, 3, 5].
                    activeInHouseAdsInterstitials = AddObjectAtIndex(activeInHouseAdsInterstitials, id, getLastAdIndexWithHigherPriority(inHouseAds[getAdDataIndexFromId(id)].serverData.priority, true) + 1);
                }
            }
        }else {
            if (!activeInHouseAdsBanners.Contains(id)) {
                if (activeInHouseAdsBanners.Count == 0 || placeOnEnd) {
                    activeInHouseAdsBanners.Add(id);
                } else {
                    activeInHouseAdsBanners = AddObjectAtIndex(activeInHouseAdsBanners, id, getLastAdIndexWithHigherPriority(inHouseAds[getAdDataIndexFromId(id)].serverData.priority, false) + 1);
                }
            }
        }
        recheckTimingConditions();
    }

    /// <summary>
    /// Derives the earliest display time for each format from the current queue head. With no prior
    /// display (timestamp -1) it is the head's launch delay as an absolute Time.time; otherwise it
    /// is the last display time plus the head's interval. An empty queue pushes the window 999999
    /// seconds into the future.
    /// </summary>
    private void recheckTimingConditions() {
        // Called after every queue change and every open or close, because the head, and with it
        // the interval, may have changed.
        if (activeInHouseAdsInterstitials.Count < 1) {
            this.nextInterstitialDisplayPossibleTime = 999999f + Time.time;
        } else {
            InHouseAdData adData = inHouseAds[getAdDataIndexFromId(activeInHouseAdsInterstitials[0])];
            // Example: timeFromAppLaunch 120 means the first interstitial may appear once
            // Time.time reaches 120, however late the ad became eligible.
            if (this.timeLastAdShownInterstitial < 0) {
                this.nextInterstitialDisplayPossibleTime = adData.serverData.timeFromAppLaunch;
            }
            else {
                this.nextInterstitialDisplayPossibleTime = adData.serverData.timeBetweenDisplays + this.timeLastAdShownInterstitial;
            }
        }

        if (activeInHouseAdsBanners.Count < 1) {
            this.nextBannerDisplayPossibleTime = 999999f + Time.time;
        } else {
            InHouseAdData adData = inHouseAds[getAdDataIndexFromId(activeInHouseAdsBanners[0])];
            if (this.timeLastAdShownBanner < 0) {
                this.nextBannerDisplayPossibleTime = adData.serverData.timeFromAppLaunchBanner;
            }
            else {
                this.nextBannerDisplayPossibleTime = adData.serverData.timeBetweenDisplaysBanner + this.timeLastAdShownBanner;
            }
        }
    }

    /// <summary>
    /// Scans the queue from the back and returns the last index whose priority number is less than
    /// or equal to the given one, or -1 if none is. addActiveCampaign inserts one past it, so -1
    /// means the new ID goes to the front.
    /// </summary>
    private int getLastAdIndexWithHigherPriority(int priority, bool isInterstitial) {
        if (isInterstitial) {
            if (activeInHouseAdsInterstitials.Count == 0)
                return -1;

            // Scanning from the end makes ties land after existing equal-priority entries,
            // preserving their order.
            for (int i = activeInHouseAdsInterstitials.Count -1; i >= 0; i--) {
                if (inHouseAds[getAdDataIndexFromId(activeInHouseAdsInterstitials[i])].serverData.priority <= priority) {
                    return i;
                }
            }
            return -1;

        }else {
            if (activeInHouseAdsBanners.Count == 0)
                return -1;

            for (int i = activeInHouseAdsBanners.Count - 1; i >= 0; i--) {
                if (inHouseAds[getAdDataIndexFromId(activeInHouseAdsBanners[i])].serverData.priority <= priority) {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns a list with obj inserted at index. An index at or past the end appends to the same
    /// list instance; otherwise a new list is built, so callers must keep the return value.
    /// </summary>
    List<string> AddObjectAtIndex(List<string> objList, string obj, int index) {
        if (objList == null) {
            objList = new List<string>();
        }
        
        // A null list is replaced by a new empty one before inserting.
        if(index >= objList.Count) {
            objList.Add(obj);
            return objList;
        }

        // Example: ["a", "c"] with "b" at 1 becomes ["a", "b", "c"].
        List<string> result = new List<string>();
        for(int i=0; i< index; i++) {
            result.Add(objList[i]);
        }
        result.Add(obj);
        for (int i = index; i <objList.Count; i++) {
            result.Add(objList[i]);
        }

        return result;
    }

    /// <summary>
    /// Inserts newObject right after the first occurrence of behindObject, or at the front when
    /// behindObject is absent; it returns the resulting list like AddObjectAtIndex.
    /// </summary>
    List<string> PutObjectBehind(List<string> objList, string behindObject, string newObject) {
        for(int i=0; i< objList.Count; i++) {
            if(objList[i] == behindObject) {
                objList = AddObjectAtIndex(objList, newObject, i + 1);
                return objList;
            }
        }

        objList = AddObjectAtIndex(objList, newObject, 0);

        return objList;
    }

    private void disableIOSBackupFlag(string path) {
    }

    /// <summary>
    /// Coroutine that downloads one image from the base URL plus its name, writes it under the
    /// persistent data path and marks it ready or failed. The dataIndex captured at start is used
    /// again when the download finishes.
    /// </summary>
    private IEnumerator downloadImg(string url, string pictureName, int dataIndex, bool isInterstitial) {
        Debug.Log("downloadimg");
        // Names that would resolve outside the persistent data folder, such as "../x.png", are
        // rejected as failures before any request is made.
        if (!isInsidePersistentDataPath(Application.persistentDataPath + "/" + pictureName)) {
            Debug.Log("Error downloading image: invalid picture name " + pictureName);
            saveTextureAsError(dataIndex, isInterstitial, pictureName);
            AnalyticsController.reportInHouseAdLoadGraphicsFailure(inHouseAds[dataIndex].serverData.ID, pictureName);
            yield break;
        }
        // The base URL is concatenated directly with the name, so it must end with the path
        // separator the server expects.
        WWW www = new WWW (url+pictureName);
        while (!www.isDone) {
            yield return null;
        }               
 
        if (www.error == null) {
            string fullPath = Application.persistentDataPath + "/" + pictureName;
            // Overwrites any existing file of the same name with the downloaded bytes.
            System.IO.File.WriteAllBytes(fullPath, www.bytes);
            disableIOSBackupFlag(fullPath);

            saveTextureAsReady(dataIndex, isInterstitial, pictureName);
            AnalyticsController.reportInHouseAdLoadGraphicsSuccess(inHouseAds[dataIndex].serverData.ID, pictureName);
            Debug.Log("LOADED FROM WEB");
        }else {
            Debug.Log("Error downloading image: " + www.url + " error: " + www.error);
            saveTextureAsError(dataIndex, isInterstitial, pictureName);
            AnalyticsController.reportInHouseAdLoadGraphicsFailure(inHouseAds[dataIndex].serverData.ID, pictureName);
        }
    }

    /// <summary>
    /// Reads an image file into a new texture, or returns null if the file does not exist.
    /// </summary>
    public static Texture2D LoadImage(string filePath) {
        Texture2D tex = null;
        if(System.IO.File.Exists (filePath)) {
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            // The 2x2 size is a placeholder; Texture2D.LoadImage resizes the texture to the
            // decoded image.
            tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tex.LoadImage(fileData);
        }
        return tex;
    }

    /// <summary>
    /// Reports whether a named image is already cached; names that fail the containment check
    /// report false and are sent to downloadImg, which then rejects them.
    /// </summary>
    public bool checkIfPictureExists(string pictureName) {
        string storedPath = Application.persistentDataPath + "/" + pictureName;
        if (!isInsidePersistentDataPath(storedPath))
            return false;
        return System.IO.File.Exists (storedPath);
    }

    /// <summary>
    /// Containment check: normalizes both paths with GetFullPath, which resolves ".." segments, and
    /// requires the result to start with the base folder plus a trailing separator.
    /// </summary>
    private bool isInsidePersistentDataPath(string path) {
        try {
            // The separator is ensured on the base so a sibling folder whose name merely begins
            // with the same text does not pass the prefix test.
            string basePath = System.IO.Path.GetFullPath(Application.persistentDataPath + "/");
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                basePath += System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(path);
            // The length test rejects the folder itself; only something inside it qualifies.
            // Ordinal comparison keeps the match exact per character.
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
        } catch (Exception) {
            // Paths that GetFullPath cannot handle, such as ones with invalid characters, count as
            // outside.
            return false;
        }
    }

    /// <summary>
    /// Clears all three processed flags and removes the ID from both queues; the ID is expected to
    /// exist in inHouseAds.
    /// </summary>
    private void desactivateAd(string id) {
        int index = getAdDataIndexFromId(id);
        this.inHouseAds[index].processedData.isActive = false;
        this.inHouseAds[index].processedData.isBannerActive = false;
        this.inHouseAds[index].processedData.isInterstitialActive = false;

        removeAdFromQueue(id, true, true);
    }

    /// <summary>
    /// Removes the ID from the chosen queues; List.Remove does nothing when the ID is not present.
    /// </summary>
    private void removeAdFromQueue(string id, bool interstitial, bool banner) {
        if(interstitial) {
            if (this.activeInHouseAdsInterstitials != null || activeInHouseAdsInterstitials.Contains(id)) {
                this.activeInHouseAdsInterstitials.Remove(id);
            }
        }

        if(banner) {
            if (this.activeInHouseAdsBanners != null || activeInHouseAdsBanners.Contains(id)) {
                this.activeInHouseAdsBanners.Remove(id);
            }
        }
    }

    /// <summary>
    /// Turns the two condition strings into bounds. A value with "&gt;" sets a minimum and one with
    /// "&lt;" sets a maximum; "&gt;" wins if both appear. Negative numbers clamp to 0, and
    /// unparsable or unmarked values leave the bound at its default.
    /// </summary>
    private InHouseAdData.InHouseAdCondition getConditionsFromConditionsList(JsonData conditions) {
        InHouseAdData.InHouseAdCondition conds = new InHouseAdData.InHouseAdCondition();

        // Both keys are read without a presence check, unlike the fields in saveAdInfo.
        string tGameplayVal = conditions["timeGameplay"].ToString();
        string tInappVal = conditions["timeSinceLastInapp"].ToString();

        // Example: ">300" becomes minTimeGameplay 300, "<600" becomes maxTimeGameplay 600, and
        // ">-5" clamps to 0, which the checks in processAdData then treat as no limit.
        if(tGameplayVal.Contains(">")) {
            tGameplayVal = tGameplayVal.Replace(">", string.Empty);
            float res = 0f;
            if (float.TryParse(tGameplayVal, out res)) {
                if(res < 0f) {
                    res = 0f;
                }
                conds.minTimeGameplay = res;
            }
        }else if(tGameplayVal.Contains("<")) {
            tGameplayVal = tGameplayVal.Replace("<", string.Empty);
            float res = 0f;
            if (float.TryParse(tGameplayVal, out res)) {
                if(res < 0) {
                    res = 0f;
                }
                conds.maxTimeGameplay = res;
            }
        }

        if (tInappVal.Contains(">")) {
            tInappVal = tInappVal.Replace(">", string.Empty);
            float res = 0f;
            if (float.TryParse(tInappVal, out res)) {
                if(res < 0f) {
                    res = 0f;
                }
                conds.minTimeSinceLastInapp = res;
            }
        }
        else if (tInappVal.Contains("<")) {
            tInappVal = tInappVal.Replace("<", string.Empty);
            float res = 0f;
            if (float.TryParse(tInappVal, out res)) {
                if(res < 0f) {
                    res = 0f;
                }
                conds.maxTimeSinceLastInapp = res;
            }
        }

        return conds;
    }

    /// <summary>
    /// Splits on commas and drops empty items: "a,,b," gives ["a", "b"]. Surrounding spaces are
    /// kept, so "a, b" yields "a" and " b".
    /// </summary>
    private List<string> separateListOfStringsWithComma(string inputData) {
        string[] splits = inputData.Split(new char[]{','});
        List<string> result = new List<string>();
        if(splits != null && splits.Length >0) {
            // remove empty strings -> for loop 

            for(int i=0; i< splits.Length; i++) {
                // Empty items would otherwise count toward the list sizes that processAdData tests
                // and become bogus image names.
                if (splits[i].Length > 0) {
                    result.Add(splits[i]);
                }
            }
        }

        return result;
    }

    // ============================== UNITY CALLBACKS
    void OnLevelWasLoaded() {
        // Runs on each scene load: hides any banner, clears the special event, records the load
        // time used by the banner delay, and may refresh all data. An immediate check then starts
        // a fresh polling cycle.
        if (isDisplayingBanner)
            closeBanner();

        // Disabling the event means scene lists that name an event stop matching until one is set
        // again.
        InHouseAdDisplaySettings.Instance.disableSpecialEvent();

        // With showBannerOnLeveloadedDelay 1 and a load at 42, checkIfShouldShowAd allows a banner
        // only after 43.
        timeLastLevelLoaded = Time.time;
		
        // The data is refreshed at most once per timeBetweenDataChecks, and only in the listed
        // scenes; loads elsewhere leave the queues as they are.
        if (Time.time - lastRecheckTime > timeBetweenDataChecks && levelNamesWhenRecheckAdData.Contains(Application.loadedLevelName) ) {
            recheckAllData();
        }

        if (checkAdOnLevelLoaded) {
            checkIfShouldShowAd();
        }
    }

    /// <summary>
    /// Only resuming matters: it restarts polling, since a check that found no connection stopped
    /// the Invoke loop.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) {
        }
        else { // resumed - recheck reqeustsrs
            checkIfShouldShowAd();
        }
    }

    /// <summary>
    /// Empties both queues, clears the singleton and destroys the object. Any later access to
    /// Instance creates a new controller and starts ads again.
    /// </summary>
    public void disableAllAds() {
        if(this.activeInHouseAdsBanners.Count > 0) {
            this.activeInHouseAdsBanners.RemoveRange(0, this.activeInHouseAdsBanners.Count);
        }
        if (this.activeInHouseAdsInterstitials.Count > 0) {
            this.activeInHouseAdsInterstitials.RemoveRange(0, this.activeInHouseAdsInterstitials.Count);
        }

        instance = null;
        Destroy(this.gameObject);
    }


}
