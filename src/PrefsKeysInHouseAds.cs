/*
 * Stores in-house ad counters through SimpleCrypt. Each key joins a shared prefix, the ad ID, the
 * ad kind and a counter name. Click and display counts default to 0, and the last shown index
 * defaults to -1. A per-game highest clicked priority defaults to 999999 and only moves downward
 * through setHighestPriorityClickedIfPossible.
 */
using UnityEngine;

public class PrefsKeysInHouseAds : MonoBehaviour {
	
	public PrefsKeysInHouseAds() { 
	}
	
	/************************************
	 * InHouseAdsController
	 * **********************************/
	private static string baseKey = "inHouse_";
	
	private static string banner = "banner";
	private static string interstitial = "interstitial";
	
	private static string clicked = "clickedCnt";
	private static string displayed = "displayedCnt";
	
	private static string lastShownIndex = "lastIndex";

	
	public static void setAdClickedCnt(string ID, int value, bool isInterstitial)
	{
		// The key parts have no separators, so ID "A1" as an interstitial gives
		// "inHouse_A1interstitialclickedCnt".
		SimpleCrypt.SetInt(baseKey + ID + (isInterstitial ? interstitial : banner) + clicked, value);
	}
	
	public static void addAdClickedCnt(string ID, bool isInterstitial)
	{
		// Increments by reading the stored count (0 when absent) and writing it back plus one, so
		// 4 becomes 5.
		setAdClickedCnt(ID, getAdClickedCnt(ID, isInterstitial) + 1, isInterstitial);
	}
	
	public static int getAdClickedCnt(string ID, bool isInterstitial)
	{
		return SimpleCrypt.GetInt(baseKey + ID + (isInterstitial ? interstitial : banner) + clicked, 0);
	}
	
	public static void setAdDisplayedCnt(string ID, int value, bool isInterstitial)
	{
		SimpleCrypt.SetInt(baseKey + ID + (isInterstitial ? interstitial : banner) + displayed, value);
	}
	
	public static void addAdDisplayedCnt(string ID, bool isInterstitial)
	{
		setAdDisplayedCnt(ID, getAdDisplayedCnt(ID, isInterstitial) + 1, isInterstitial);
	}
	
	public static int getAdDisplayedCnt(string ID, bool isInterstitial)
	{
		return SimpleCrypt.GetInt(baseKey + ID + (isInterstitial ? interstitial : banner) + displayed, 0);
	}
	
	public static void setLastShownIndex(string ID, int value, bool isInterstitial) {
		SimpleCrypt.SetInt(baseKey + ID + (isInterstitial ? interstitial : banner) + lastShownIndex, value);
	}
	
	public static int getLastShownIndex(string ID, bool isInterstitial) {
		return SimpleCrypt.GetInt(baseKey + ID + (isInterstitial ? interstitial : banner) + lastShownIndex, -1);
	}

	private static string highestPriorityClicked = "highestClickedPriority";
	public static int getHighestPriorityClicked(string gameName) {
		// Here the game name follows the priority name, unlike the per-ad keys.
		return SimpleCrypt.GetInt(baseKey +highestPriorityClicked+ gameName, 999999);
	}
	
	
	public static void setHighestPriorityClicked(string gameName, int value) {
		SimpleCrypt.SetInt(baseKey + highestPriorityClicked + gameName, value);
	}	
	
	public static void setHighestPriorityClickedIfPossible(string gameName, int value) {
		//simply check which value is lower, if we have to turn off some ads, we will just
		//turn off ads with higher index than highestPriorityClicked, so it
		//has to be min value, because lower value means that you actually want until now turned off ads
		SimpleCrypt.SetInt(baseKey + highestPriorityClicked + gameName, Mathf.Min(value, getHighestPriorityClicked(gameName)));
	}
	
}
