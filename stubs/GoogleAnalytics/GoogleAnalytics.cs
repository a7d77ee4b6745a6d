// Stand-in for the GoogleAnalytics plug-in: hits are printed, not sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalyticsClient Client { get; } = new GoogleAnalyticsClient();
}

public class GoogleAnalyticsClient
{
    public void SendEventHit(string category, string action, string label = "", int val = -1) =>
        Debug.Log("GoogleAnalytics event " + category + "/" + action + "/" + label + "/" + val);

    public void SendSocialHit(string action, string network, string target) =>
        Debug.Log("GoogleAnalytics social " + action + "/" + network + "/" + target);
}
