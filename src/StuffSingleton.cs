/*
 * Describes the wearable items in four lists (hats, collars, shoes and glasses) and holds them on
 * one object kept across scene loads. Each StuffData carries a display name, a prefab, anchor
 * transforms, a rotation, gold and gem amounts, and the prefsParams that persist its state.
 * Instance finds the "StuffSingleton" object or creates it, and reuses or adds the component on
 * it. Loading and saving go through PrefsKeys, keyed by item type and list index.
 * loadDataFromPrefs and saveAllStuff walk the lists as hats, collars, shoes, then glasses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Serializable so that the item lists can be edited in the inspector.
/// </summary>
[Serializable]
public class StuffData {
    public string displayName;
    public UnityEngine.Object Prefab;
    public Transform[] CenterPoint;
    public Vector3 Rotation;
    public int gold;
    public int gems;
    /// <summary>
    /// Per-item saved state. loadStuffFromPrefs replaces it and saveStuffPrefs writes it.
    /// </summary>
    [SerializeField]
    public StuffParams prefsParams;
}

public class StuffSingleton : MonoBehaviour {
    /// <summary>
    /// Public, so it can be assigned directly. Instance fills it lazily when it is still null.
    /// </summary>
    public static StuffSingleton instance;
    public List<StuffData> hats;
    public List<StuffData> collars;
    public List<StuffData> shoes;
    public List<StuffData> glasses;
    public bool SAVE = false;
    
    public static StuffSingleton Instance {
        get {
            if (instance == null) {
                GameObject go = GameObject.Find("StuffSingleton");
                if (go != null) {
                    DontDestroyOnLoad(go);
                    StuffSingleton ssc = go.GetComponent<StuffSingleton>();
                    if (ssc != null) {
                        instance = ssc;
                    } else {
                        instance = go.AddComponent<StuffSingleton>();
                    }
                } else {
                    go = new GameObject("StuffSingleton");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<StuffSingleton>();
                }

            }
            return instance;
        }
    }

    /// <summary>
    /// An index of -1 means "no item" and returns without logging. Otherwise, the item at that
    /// index gets the stored params for its type and slot.
    /// </summary>
    public void loadStuffFromPrefs(int number, List<StuffData> stuff, PrefsKeys.StuffType stuffType) {
        if (number == -1) {
            return;
        }
        if (number > stuff.Count) {
            Debug.LogError("Stuff.loadHatFromPrefs : index is out of range");
            return;
        }
        stuff[number].prefsParams = PrefsKeys.getStuffParams(stuffType, number);
    }

    public void loadDataFromPrefs() {
        //load Hats
        int itemCount = hats.Count;
        for (int i = 0; i < itemCount; i++) {
            loadStuffFromPrefs(i, hats, PrefsKeys.StuffType.Hat);
        }
        itemCount = collars.Count;
        for (int i = 0; i < itemCount; i++) {
            loadStuffFromPrefs(i, collars, PrefsKeys.StuffType.Collar);
        }
        itemCount = shoes.Count;
        for (int i = 0; i < itemCount; i++) {
            loadStuffFromPrefs(i, shoes, PrefsKeys.StuffType.Shoes);
        }
        itemCount = glasses.Count;
        for (int i = 0; i < itemCount; i++) {
            loadStuffFromPrefs(i, glasses, PrefsKeys.StuffType.Glasses);
        }
    }
    
    /// <summary>
    /// saveStuffPrefs - number is index of the item that needs to be saved
    /// </summary>
    /// <param name="number"></param>
    public void saveStuffPrefs(int number, PrefsKeys.StuffType stuffType) {
        if (stuffType == PrefsKeys.StuffType.Hat) {
            if (number > hats.Count) {
                Debug.LogError("Hats.loadHatFromPrefs : index is out of range");
                return;
            }
            PrefsKeys.saveStuff(hats[number].prefsParams);
        } else if (stuffType == PrefsKeys.StuffType.Collar) {
            if (number > collars.Count) {
                Debug.LogError("Collars.loadHatFromPrefs : index is out of range");
                return;
            }
            PrefsKeys.saveStuff(collars[number].prefsParams);
        } else if (stuffType == PrefsKeys.StuffType.Glasses) {
            if (number > glasses.Count) {
                Debug.LogError("Glasses.loadHatFromPrefs : index is out of range");
                return;
            }
            PrefsKeys.saveStuff(glasses[number].prefsParams);
        } else if (stuffType == PrefsKeys.StuffType.Shoes) {
            if (number > shoes.Count) {
                Debug.LogError("Shoes.loadHatFromPrefs : index is out of range");
                return;
            }
            PrefsKeys.saveStuff(shoes[number].prefsParams);
        }
    }

    /// <summary>
    /// Saves every item of every list through saveStuffPrefs, in the same list order as loading.
    /// </summary>
    public void saveAllStuff() {
        int itemCount = hats.Count;
        for (int i = 0; i < itemCount; i++) {
            saveStuffPrefs(i, PrefsKeys.StuffType.Hat);
        }
        itemCount = collars.Count;
        for (int i = 0; i < itemCount; i++) {
            saveStuffPrefs(i, PrefsKeys.StuffType.Collar);
        }
        itemCount = shoes.Count;
        for (int i = 0; i < itemCount; i++) {
            saveStuffPrefs(i, PrefsKeys.StuffType.Shoes);
        }
        itemCount = glasses.Count;
        for (int i = 0; i < itemCount; i++) {
            saveStuffPrefs(i, PrefsKeys.StuffType.Glasses);
        }
    }


}
