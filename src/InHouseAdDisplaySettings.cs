/*
 * Picks the banner anchor for a scene from a list of scene-or-event entries, and an active special
 * event name replaces the scene in that lookup. A singleton holds the list, the default anchor and
 * the event name; it is found in the scene or created on first access, then kept across scene
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;



public class InHouseAdDisplaySettings : MonoBehaviour {
	//singleton
	private static InHouseAdDisplaySettings instance;
	public List<BannerDisplayParams> bannerDisplaySettings;
	public BannerAnchor defaultBannerAnchor = BannerAnchor.BottomLeft;
	public string currentSpecialEvent = string.Empty;

	public InHouseAdDisplaySettings() { 
	}

	public static InHouseAdDisplaySettings Instance {
		//singleton
		
		get {
			// An existing component in the scene is reused before a new GameObject is created, and
			// either one is kept when scenes load.
			if (instance == null) {
				instance = FindObjectOfType<InHouseAdDisplaySettings>();
				
				
				if (instance == null) {
					instance = new GameObject("InHouseAdDisplaySettings").AddComponent<InHouseAdDisplaySettings>();
				}
				
				if(instance != null)
					DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
	}
	
	public BannerAnchor getBannerAnchorForSceneOrOverrideWithEvent(string scene) {
		var toReturn = defaultBannerAnchor;

		if(bannerDisplaySettings == null || bannerDisplaySettings.Count < 1) {
			return toReturn;
		}

		// With an active event, entries keyed by the event name are matched instead of the scene.
		// The first matching entry is returned, and the default anchor is used when nothing
		// matches.
		if(currentSpecialEvent != string.Empty) {
			scene = currentSpecialEvent;
		}

		for(int i=0; i<bannerDisplaySettings.Count; i++) {
			if(scene == bannerDisplaySettings[i].SceneOrEvent) {
				return bannerDisplaySettings[i].bannerAnchor;
			}
		}
		
		
		return toReturn;
	}

	public void enableSpecialEvent(string eventName) {
		currentSpecialEvent = eventName;

		InHouseAdController.Instance.checkIfShouldShowAd();
	}

	public void disableSpecialEvent() {
		currentSpecialEvent = string.Empty;
	}

	public string CurrentSpecialEvent {
		get { return currentSpecialEvent; }
	}

	[System.Serializable]
	public class BannerDisplayParams {
		public BannerAnchor bannerAnchor;
		public string SceneOrEvent = string.Empty;
	}

}
