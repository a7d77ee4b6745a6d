using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour
{
	/// <summary>
	/// Starts the SDK by itself, without checking the controller's started flag, and then sends
	/// fixed sample values.
	/// </summary>
	void Start()
	{
		// SDK must be started to begin collecting and sending analytics data.
		UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_PROJECT_ID");
		
		// Send a custom event to be recorded by Unity Analytics.
		int potions = 5;
		int coins = 100;
		string activeWeapon = "Weapon_102";
		UnityAnalytics.CustomEvent("gameOver", new System.Collections.Generic.Dictionary<string, object>
		{
			{ "potions", potions },
			{ "coins", coins },
			{ "activeWeapon", activeWeapon },
		});
		
		// Send a transaction/purchase event to be recorded by Unity Analytics.
		UnityAnalytics.Transaction("12345abcde", 0.99m, "USD", null, null); // optional fields
		
		// Optionally, users gender and birthyear can be set.
		Gender gender = Gender.Female;
		UnityAnalytics.SetUserGender(gender);
		
		int birthYear = 2014;
		UnityAnalytics.SetUserBirthYear(birthYear);
	}	
	
}
