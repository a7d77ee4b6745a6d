/*
 * Sends connection analytics to GeneralStatsCounter: Start logs an attempt and gameplay start, and
 * Photon's callbacks log connection success or failure.
 */
using UnityEngine;

public class NetworkAnalytics : Photon.PunBehaviour {

	// Use this for initialization
	void Start () {
		GeneralStatsCounter.Instance.connectionTried();
		GeneralStatsCounter.Instance.gameplayStarted();
	}

    void OnConnectedToPhoton()
    {
		GeneralStatsCounter.Instance.connectionSucceeded();
	}

    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
		GeneralStatsCounter.Instance.connectionFailed();
	}
}
