/*
 * Reports whether the device appears to have internet access, trying cheap reachability flags
 * first and real network requests only when those fail. Any failure in a request is swallowed and
 * counted as no connection.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using UnityEngine;


public class ConnectionChecker {
    /// <summary>
    /// Endpoint used by both network probes.
    /// </summary>
    private static string URL = "http://www.google.com";

    public static bool isConnectedToInternet()
    {
        if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork)
        {
            return true;
        }

        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
			return true;
        }

        // Both probes below block the caller while they wait on the network.
        if (hasConnection())
        {
			return true;
        }

        if (checkConnectionResponse(URL))
        {
			return true;
        }

		return false;
    }

    private static bool checkConnectionResponse(string url)
    {
        try
        {
            var request = (HttpWebRequest)WebRequest.Create(URL);

            // Timeout is in milliseconds, so this waits at most one second for a response.
            request.Timeout = 1000;

            request.Credentials = CredentialCache.DefaultNetworkCredentials;

            var response = (HttpWebResponse)request.GetResponse();

            // Any status other than 200 counts as offline, including redirects.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    private static bool hasConnection()
    {
		try
        {
			System.Net.WebClient Client = new System.Net.WebClient();
        
			// Success means only that the URL could be opened; the content is never read.
			System.IO.Stream strm = Client.OpenRead(URL);	
		}
        catch
        {
		    	return false;
        }
	
        return true;
    }
}
