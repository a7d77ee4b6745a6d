/*
 * Pairs the fields a campaign arrives with and the state worked out from them, so one object
 * carries a campaign through loading and display. [System.Serializable] lets Unity's serializer
 * store the outer class and each nested class. The classes hold no behaviour. The only code runs
 * in the list initialisers of the processed part.
 */
using System.Collections.Generic;

/// <summary>
/// One in-house ad campaign: what the campaign JSON says and what the controller worked out from it.
/// </summary>
[System.Serializable]
public class InHouseAdData {
	public InHouseAdServerData serverData;
	public InHouseAdProcessedData processedData;

	[System.Serializable]
	public class InHouseAdServerData {
		public string ID;
		public string targetGameName;
		public int priority; // smaller is higher
		public bool allowMixingInterstitialWithLowerPriority;
		public bool allowMixingBannerWithLowerPriority;
		public string texturesBaseUrl;
		public List<string> textureInterstitialNames;
		public List<string> textureBannerNames;
		public List<string> scenesInterstitialAvailable;
		public List<string> scenesBannerAvailable;
		public bool showFreeUsers;
		public bool showPaidUsers;
		public string targetUrlIOS;
		public string targetUrlAndroid;
		public float timeFromAppLaunch;
		public float timeBetweenDisplays;
		public float timeFromAppLaunchBanner;
		public float timeBetweenDisplaysBanner;
		public bool saveTimeAsInterstitial;
		public float timeFromInterstitial;
		public int maxDisplayCountInterstitial; // -1 = unlimited
		public int maxDisplayCountBanner;
		public int maxClickedCountBanner;
		public InHouseAdCondition conditions;
	}

	[System.Serializable]
	public class InHouseAdProcessedData {
		public bool isActive;
		public bool isBannerActive;
		public bool isInterstitialActive;
		/// <summary>
		/// Graphics readiness is kept per format, so each format can be marked ready on its own.
		/// </summary>
		public bool allGraphicsLoadedInterstitial;
		public bool allGraphicsLoadedBanner;
		/// <summary>
		/// These start as empty lists rather than null, so code can Add to them on a fresh object.
		/// The server lists above have no initialiser.
		/// </summary>
		public List<string> texturesBannerNamesToDownload = new List<string>();
		public List<string> textureInterstitialNamesToDownload = new List<string>();
		public List<string> textureBannerActivePaths = new List<string>();
		public List<string> textureInterstitialActivePaths = new List<string>();
	}

	/// <summary>
	/// Limits in seconds of gameplay; 0 means no limit.
	/// </summary>
	[System.Serializable]
	public class InHouseAdCondition {
		public float minTimeGameplay;
		public float maxTimeGameplay;
		public float minTimeSinceLastInapp;
		public float maxTimeSinceLastInapp;
	}
}
