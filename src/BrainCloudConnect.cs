/*
 * Starts the backend once per launch and keeps it connected. Start prepares saved data and the
 * stats counter, sets the request timeouts, then either signs in anonymously or goes straight to
 * the main menu when there is no internet. A successful sign-in hands over to
 * BrainCloudStats.ReadGlobalProperties, whose callbacks later leave the connector scene. A failed
 * sign-in leaves the connector scene at once. Status 202 also clears the stored anonymous and
 * profile ids. When the app resumes from pause, the client is re-initialized if needed and sign-in
 * is retried if it is not authenticated, which also covers a launch that started offline.
 */
using UnityEngine;
using System.Collections.Generic;
using BrainCloud;

public class BrainCloudConnect : MonoBehaviour {
	/// <summary>
	/// Status text for display. AppendLog puts the newest entry on top, while a successful sign-in
	/// overwrites the whole text.
	/// </summary>
	private string m_authStatus = "Welcome to brainCloud";

    private void Awake() {
        // Keeps the sign-in callbacks and the pause handler alive after the scene changes to the
        // main menu.
        DontDestroyOnLoad(gameObject);
        Debug.Log("run in background default: " + Application.runInBackground);
    }

    // Use this for initialization
    void Start() {
        // Saved data is set up and the stats counter started once per launch, before the backend.
        FindObjectOfType<PrefsInitializer>().initializeAll();
        GeneralStatsCounter.Instance.StartStatsCounter();
        // Lets the player keep running while the app is unfocused.
        Application.runInBackground = true;
        BrainCloudWrapper.Initialize();
        // The timeouts are in seconds. The packet list holds one value for each send attempt: 8,
        // then 12.
        BrainCloudWrapper.GetBC().SetAuthenticationPacketTimeout(10);
        BrainCloudWrapper.GetBC().SetPacketTimeouts(new List<int> { 8, 12 });
        // When offline, nothing retries until the app resumes from a pause; OnApplicationPause
        // then calls TryAuthenticate.
        if (ConnectionChecker.isConnectedToInternet()) {
            TryAuthenticate();
        } else {
            Debug.Log("NO INTERNET CONNECTION, SKIPPING BACKEND");
            loadNextSceneAfterConnector();
        }
    }
	private void testLoad() {
		Application.LoadLevel(SceneManager.mainMenu);
	}
    //ask brainCloud to authenticate anonymously. This is the easiest way to get authenticated with brainCloud.
    public void TryAuthenticate() {
        AnalyticsController.reportBrainCloudAuthenticateTry();
        Debug.Log("Profile Id: " + BrainCloudWrapper.GetInstance().GetStoredProfileId());
        Debug.Log("Anonymous Id: " + BrainCloudWrapper.GetInstance().GetStoredAnonymousId());
        m_authStatus = "Attempting to authenticate";
        // The result arrives later, through exactly one of the two callbacks below.
        BrainCloudWrapper.GetInstance().AuthenticateAnonymous(OnSuccess_Authenticate, OnError_Authenticate);
    }

    /// <summary>
    /// Prepends each entry. For example, status "A" plus log "B" becomes "\nB\nA".
    /// </summary>
    private void AppendLog(string log, bool error = false) {
        string copy = m_authStatus;
        m_authStatus = "\n" + log + "\n" + copy;
        if (error) {
            Debug.LogError(log);
        } else {
            Debug.Log(log);
        }
    }


    //callback used for when authentication is successful. After that the global properties are read.
    public void OnSuccess_Authenticate(string responseData, object cbObject) {
        AnalyticsController.reportBrainCloudAuthenticateSuccess();
        Application.runInBackground = true;
        m_authStatus = "Authenticate successful!";
        Debug.Log(m_authStatus);
        // The next step of the launch chain. BrainCloudStats loads the main menu once the
        // properties arrive or fail.
        BrainCloudStats.Instance.ReadGlobalProperties();
    }



    public void OnError_Authenticate(int statusCode, int reasonCode, string responseData, object cbObject) {
        AppendLog(responseData);
        Debug.Log(m_authStatus);
        Debug.Log("<color='red'>Error authenticating : " + statusCode + "</color>");

        // For status 202, the stored ids are cleared so the next anonymous sign-in does not reuse
        // them.
        if (statusCode == 202) {
            BrainCloudWrapper.GetInstance().ResetStoredAnonymousId();
            BrainCloudWrapper.GetInstance().ResetStoredProfileId();
        }
        AnalyticsController.reportBrainCloudAuthenticateError(statusCode);
        // The scene changes only during the launch flow. A retry started from OnApplicationPause
        // in another scene stays there on failure.
        string levelname = Application.loadedLevelName;
        if (levelname == SceneManager.backendConnector) {
            loadNextSceneAfterConnector();
        }
        
    }

    private void loadNextSceneAfterConnector() {
        Application.LoadLevel(SceneManager.mainMenu);
    }

    /// <summary>
    /// Called with false on resume. The client is re-initialized first, because authenticating
    /// needs an initialized client.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (!pause) {
            if (!BrainCloudWrapper.GetBC().IsInitialized()) {
                BrainCloudWrapper.Initialize();
            }
            if (!BrainCloudWrapper.GetBC().IsAuthenticated()) {
                TryAuthenticate();
            }
        }
    }


}
