/*
 * Reads the backend's global app properties after sign-in and applies them to the game. Awake
 * first loads cached more-games links from prefs into GlobalURLs, so they are available even if
 * the backend is never reached. On a successful read, server links that are not empty and not "-"
 * replace the cached ones and are saved back to prefs. When both a base URL and the current
 * platform's active campaign list are present, campaign names are turned into file URLs and passed
 * to InHouseAdController. Both the success and the failure callback leave the connector scene for
 * the main menu, which ends the launch flow begun in BrainCloudConnect.
 */
using UnityEngine;
using System.Collections;
using BrainCloud;
using LitJson;
using System.Collections.Generic;
using System;

public class BrainCloudStats : MonoBehaviour {
    private bool bundle_isTestMode;
    private bool bundle_testSpeed;

    private string bundle_urlSource1 = "";
	private string bundle_urlSource2 = "";
	private string bundle_urlSource3 = "";
	private int bundle_primary = 1;
	private int max_source_count = 3;
    private string bundle_test_name = "unknown";

	//MORE GAMES LINKS
    private string more_games_android = "";
    private string more_games_ios = "";

	//PROPERTIES
	private int app_version = 1000;
	private string platformName = "ios";

    private bool assetBundleInitialized = false;
    /// <summary>
    /// Cached by Instance on first access.
    /// </summary>
    private static BrainCloudStats instance;

    public static string filesBaseUrl = "http://sharedprod.braincloudservers.com/s3/portal/g/YOUR_APP_ID/cust/";
    
    // in house ads
    [SerializeField]
    public List<string> inHouseAdsUrls = new List<string>();



	/// <summary>
	/// The first access reuses a BrainCloudStats already in the scene or creates one on a new
	/// object. Either way, the object survives scene loads.
	/// </summary>
	public static BrainCloudStats Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType<BrainCloudStats>();
				if (instance == null) {
                    instance = new GameObject("BrainCloudStats").AddComponent<BrainCloudStats>();
                }
                DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// Called from OnSuccess_Authenticate after sign-in. The results come back through the two
	/// callbacks below, with no callback object.
	/// </summary>
	public void ReadGlobalProperties() {
        Debug.Log("readPropertiesTry");
        AnalyticsController.reportBrainCloudReadPropertiesTry();
		BrainCloudWrapper.GetBC().GlobalAppService.ReadProperties(PropertiesSuccess_Callback,PropertiesFailure_Callback,null);
	}

	private void Awake() {
        assetBundleInitialized = false;

        DontDestroyOnLoad(gameObject);
        // Loaded in Awake so that the links are set before any backend reply, and also when there
        // is none.
        ReadDataFromPrefs();
    }
    /// <summary>
    /// Each getter receives the current GlobalURLs value, and its result replaces that value. The
    /// result also seeds the field that setOtherGamesLinks later compares.
    /// </summary>
    private void ReadDataFromPrefs() {
        //more_games
        //ios
        GlobalURLs.OTHER_GAMES_LINK = PrefsKeysBackend.getIOSMoreGamesLink(GlobalURLs.OTHER_GAMES_LINK);
        more_games_ios = GlobalURLs.OTHER_GAMES_LINK;
        GlobalURLs.OTHER_GAMES_LINK_GP = PrefsKeysBackend.getAndroidMoreGamesLink(GlobalURLs.OTHER_GAMES_LINK_GP);
        more_games_android = GlobalURLs.OTHER_GAMES_LINK_GP;
    }
    private void SaveDataToPrefs() {
    }

    /// <summary>
    /// The version falls back to 1000. Every platform other than iPhone, including the editor,
    /// counts as "android".
    /// </summary>
    void SetAppVersionAndPlatformName() {
        app_version = PrefsKeysMain.getCurrentVersion(1000);
        platformName = (Application.platform == RuntimePlatform.IPhonePlayer) ? "ios" : "android";
    }

    private void PropertiesSuccess_Callback(string responseData, object cbObject) {
        Debug.Log("propertiess Success");
        AnalyticsController.reportBrainCloudReadPropertiesSuccess();
        JsonData jsonData = JsonMapper.ToObject(responseData);
        JsonData data = jsonData["data"];
        // If "data" is not a JSON object, this is null and every key check below is false. Only
        // the scene change then happens.
        System.Collections.IDictionary dataDictionary = BrainCloudJsonHelper.getDictionaryFromJsonData(data);
        SetAppVersionAndPlatformName();

        string paramName_ios = "TEST_more_games_link_ios";
        string paramName_android = "TEST_more_games_link_android";
        // Each property keeps its value under a "value" key. A missing key leaves the cached link
        // as it was.
        if (BrainCloudJsonHelper.tDictionaryContainsKey(dataDictionary,paramName_ios)) {
            more_games_ios=data[paramName_ios]["value"].ToString();
        }
        if (BrainCloudJsonHelper.tDictionaryContainsKey(dataDictionary, paramName_android)) {
            more_games_android=data[paramName_android]["value"].ToString();
        }
        setOtherGamesLinks();

        // ADS'n'CAMPAIGNS
        string BASE_URL_PARAM_NAME = "TEST_in_house_ads_base_url";
        // The key depends on the platform. On an iPhone it is
        // "TEST_in_house_ads_active_names_ios".
        string CAMPAIGNS_TO_LOAD = "TEST_in_house_ads_active_names_" + platformName;
        if ((BrainCloudJsonHelper.tDictionaryContainsKey(dataDictionary, BASE_URL_PARAM_NAME))
            && (BrainCloudJsonHelper.tDictionaryContainsKey(dataDictionary, CAMPAIGNS_TO_LOAD))) {
            setInHouseAdsUrls(data[BASE_URL_PARAM_NAME]["value"].ToString(),data[CAMPAIGNS_TO_LOAD]["value"].ToString());
        }

        // Leaves the connector scene only while it is still loaded.
        if (Application.loadedLevelName == SceneManager.backendConnector) {
            Application.LoadLevel(SceneManager.mainMenu);
        }
    }

    /// <summary>
    /// Splits the comma list and adds ".txt" to any name without a dot. For example, base "B/" with
    /// "a,b.json" adds "B/a.txt" and "B/b.json". Spaces are not trimmed. Null, empty, "NONE" and
    /// "none" mean there are no campaigns. New URLs are appended to inHouseAdsUrls and never
    /// replace its contents, and the whole list is handed to the ad controller.
    /// </summary>
    private void setInHouseAdsUrls(string baseUrl, string activeCampaigns) {
        Debug.Log("propertiess Set in house Ads urls");

        if (activeCampaigns == null
            || activeCampaigns == ""
            || activeCampaigns == "NONE"
            || activeCampaigns == "none") {
            return;
        }
        
        string[] names = activeCampaigns.Split(new char[] { ',' });
        if (names.Length > 0) {
            for (int i = 0; i < names.Length; i++) {
                if (!(names[i].Contains("."))) {
                    names[i] += ".txt";
                }
                inHouseAdsUrls.Add(baseUrl+names[i]);
            }
            InHouseAdController.Instance.loadAdData(inHouseAdsUrls);
        }
    }

    /// <summary>
    /// An empty string or "-" counts as "no link", so the current GlobalURLs value and the saved
    /// prefs stay as they are.
    /// </summary>
    private void setOtherGamesLinks() {
        Debug.Log(" TRY setting more games link : " + more_games_android);
        if (more_games_android != "" && more_games_android != "-") {
            Debug.Log("setting more games link : " + more_games_android);
            GlobalURLs.OTHER_GAMES_LINK_GP = more_games_android;
            PrefsKeysBackend.setAndroidMoreGamesLink(more_games_android);
        }

            if (more_games_ios != "" && more_games_ios != "-") {
                GlobalURLs.OTHER_GAMES_LINK = more_games_ios;
                PrefsKeysBackend.setIOSMoreGamesLink(more_games_ios);
            }
    }

    /// <summary>
    /// On failure, the links loaded from prefs in Awake stay in effect and the launch still moves
    /// on to the main menu.
    /// </summary>
    private void PropertiesFailure_Callback(int statusCode, int reasonCode, string responseData, object cbObject) {
        Debug.Log("propertiess FAILURE");
        AnalyticsController.reportBrainCloudReadPropertiesError();
        Debug.LogError(responseData);
        if (Application.loadedLevelName == SceneManager.backendConnector) {
            Application.LoadLevel(SceneManager.mainMenu);
        }
    }
    /// <summary>
    /// Pairs a stat name with an integer value.
    /// </summary>
    public class Stat {
        public string m_statName { get; set; }
        public int m_statValue { get; set; }
        public Stat(string aName, int aValue) {
            m_statName = aName;
            m_statValue = aValue;
        }
    }
}
