/*
 * Keeps one scene-surviving InfoFeedback that owns a FeedbackGUI prefab instance and forwards
 * popup, loading-bar and in-house ad calls to its InfoFeedbackGUI. init must run before the show
 * and hide methods, because they use feedbackGUI directly; only the interstitial call checks it
 * for null. A receiver and method name can be stored, and that receiver is messaged once when the
 * popup is next hidden. The connection check shows the loading bar, tests the connection at once,
 * waits the given real time, then hides the bar and messages the receiver with the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfoFeedback : MonoBehaviour {

    private static InfoFeedback instance;

    private InfoFeedbackGUI feedbackGUI;

    private GameObject receiver;
    private string method = string.Empty;

    /// <summary>
    /// Logs an error when no instance exists yet, but still returns null, so callers must check the
    /// result.
    /// </summary>
    public static InfoFeedback Instance
    {
        get
        {
            if(instance == null)
            {
                Debug.LogError("RewardFeedback, instance does not exist!");
            }

            return instance;
        }
    }

    void Awake()
    {
        // A later copy, made when the scene holding it loads again, removes itself, so the first
        // copy and its feedbackGUI stay in use.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = gameObject.GetComponent<InfoFeedback>();
    }

    void OnLevelWasLoaded(int level)
    {

        Debug.Log("feedbackGuiLevelLOaded : " + Application.loadedLevelName);

        // Matches the persistent GUI's scale to the new scene's GUIRoot; if either object is
        // missing, nothing changes.
        GameObject tmpGuiRootGO = GameObject.FindGameObjectWithTag("GUIRoot");

        if (tmpGuiRootGO != null && feedbackGUI != null)
        {
            feedbackGUI.transform.localScale = tmpGuiRootGO.transform.localScale;


            Destroy(feedbackGUI.GetComponent<UIPanel>());
            feedbackGUI.gameObject.AddComponent<UIPanel>().depth = 31;
        }
    }

    public void init()
    {
        // Loads the prefab only once; it is a child of this persistent object and is also marked
        // DontDestroyOnLoad, so it stays across scene loads.
        if (feedbackGUI == null)
        {
            GameObject feedbackPrefab = Instantiate(Resources.Load("FeedbackGUI", typeof(GameObject))) as GameObject;
            DontDestroyOnLoad(feedbackPrefab);
            feedbackPrefab.transform.parent = transform;
            feedbackGUI = feedbackPrefab.GetComponent<InfoFeedbackGUI>();
        }
    }

    /// <summary>
    /// Only one pending receiver is held, and a later call replaces it before it is used.
    /// </summary>
    public void setReceiverOnFeedbackClose(GameObject receiver, string method)
    {
        this.receiver = receiver;
        this.method = method;
    }

    public void showFeedback(string title, int goldValue = 0, int gemValue = 0)
    {
        feedbackGUI.showFeedback(title, goldValue, gemValue);
    }

    public void showLoadingBar()
    {
        feedbackGUI.showLoadingBar();
    }

    public void showLoadingBar(float hideAfterSeconds)
    {
        feedbackGUI.showLoadingBar();
        StartCoroutine("hideLoadingCoroutine", hideAfterSeconds);
    }

    /// <summary>
    /// Counts real time, so the bar still hides while Time.timeScale is 0 during a pause; with
    /// afterTime 2, it hides on the first frame at least 2 seconds later.
    /// </summary>
    IEnumerator hideLoadingCoroutine(float afterTime)
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + afterTime)
        {
            yield return null;
        }
        hideLoading();
    }

    public void checkInternetConnection(GameObject receiver, string internetConnectionOnMethod, string internetConnectionOffMethod, float loadingTime = 1)
    {
        StartCoroutine(checkConnectionWithLoadingBar(loadingTime, receiver, internetConnectionOnMethod, internetConnectionOffMethod));
    }

    IEnumerator checkConnectionWithLoadingBar(float time, GameObject receiver, string internetConnectionOnMethod, string internetConnectionOffMethod)
    {
        showLoadingBar();
        // The connection is tested once, before the wait; the wait only keeps the bar up for at
        // least time seconds.
        bool connectionOn = ConnectionChecker.isConnectedToInternet();
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + time)
        {
            yield return null;
        }

        if (!connectionOn)
        {
            hideLoading();
            showFeedback("No internet connection", 0, 0);
            if (receiver != null && internetConnectionOffMethod != null && internetConnectionOffMethod != string.Empty)
            {
                // Both branches pass this object to the callback, and a null or empty method name
                // skips it.
                StaticHelpers.SendCustomMessage(receiver, internetConnectionOffMethod, this.gameObject);
            }
        }
        else
        {
            hideLoading();
            if (receiver != null && internetConnectionOnMethod != null && internetConnectionOnMethod != string.Empty)
            {
                StaticHelpers.SendCustomMessage(receiver, internetConnectionOnMethod, this.gameObject);
            }
        }
    }

    private void hideLoading()
    {
        feedbackGUI.hideFeedbackLoading();
    }

    public void hideFeedback()
    {
        // The stored callback fires before the popup hides and is then cleared, so the next hide
        // sends nothing unless a new receiver is set.
        if (receiver != null && method != null && method != string.Empty)
        {
            StaticHelpers.SendCustomMessage(receiver, method, this.gameObject);
            receiver = null;
            method = string.Empty;
        }
        feedbackGUI.hideFeedbackPopup();
    }



    //INHOUSE

    public void showInHouseAd_Interstitial(Texture banner) {



        Debug.Log(" showInHouseAd_Interstitial 1");
        if (feedbackGUI != null)
        {

            if (banner != null)
            {
                feedbackGUI.showInHouseAd_Interstitial(banner);
            }
            else
            {
                Debug.Log("Banner IS NULL");
            }
        }
        else
        {
            Debug.Log("ERROR - FEEDBACK GUI IS NULL : " + Application.loadedLevelName);
        }

    }

    public void showInHouseAd_Banner(Texture banner){
        feedbackGUI.showInHouseAd_Banner (banner);
	}

	public void hideInHouseAd_Interstitial () {
        feedbackGUI.hideInHouseAd_Interstitial();
	}

    public void hideInHouseAd_Banner()
	{
		feedbackGUI.hideInHouseAd_Banner ();

	}

	public void inHouseAdBannerPressed(){
		feedbackGUI.inHouseAdBannerPressed ();
	}

    /// <summary>
    /// True once init has loaded the GUI.
    /// </summary>
    public bool checkIfFeedbackGuiLoaded()
    {
        return (feedbackGUI != null);
    }

   
}
