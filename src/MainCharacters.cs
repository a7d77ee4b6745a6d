/*
 * Holds the CharacterData list that the game picks player characters from, on one object kept
 * across scene loads. Instance finds the "MainCharactersSingleton" object or creates it, and
 * reuses or adds the component on it. Awake scales every run speed down once per component.
 * Per-character saved state is read into and written from prefsParams through PrefsKeys, using the
 * character's list index as its slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MainCharacters : MonoBehaviour {
    private static MainCharacters instance;
    public List<CharacterData> characters;

    private void Awake() {
        // An empty or unassigned list skips the speed change.
        if (characters == null || characters.Count < 1) {
            return;
        }
        for (int i = 0; i < characters.Count; i++) {
            // Each run speed is cut by 20%. For example, RUN_SPEED 10 becomes 8.
            characters[i].stats.RUN_SPEED *= 0.8f;
        }
    }
    /// <summary>
    /// A component created here starts with no characters list, so the load and save methods need
    /// the scene object to be found.
    /// </summary>
    public static MainCharacters Instance {
        get {
            if (instance == null) {
                GameObject go = GameObject.Find("MainCharactersSingleton");
                if (go != null) {
                    DontDestroyOnLoad(go);
                    MainCharacters mainCharacters = go.GetComponent<MainCharacters>();
                    if (mainCharacters != null) {
                        instance = mainCharacters;
                    } else {
                        instance = go.AddComponent<MainCharacters>();
                    }
                } else {
                    go = new GameObject("MainCharactersSingleton");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainCharacters>();
                }

            }
            return instance;
        }
    }

    /// <summary>
    /// The list index doubles as the PrefsKeys slot number for Character items.
    /// </summary>
    public void loadCharacterFromPrefs(int number) {
        if (number > characters.Count || number < 0) {
            Debug.LogError("MainCharacters.loadCharacterFromPrefs : index is out of range");
            return;
        }
        // Replaces the whole prefsParams with the stored params for this slot.
        characters[number].prefsParams = PrefsKeys.getStuffParams(PrefsKeys.StuffType.Character, number);
    }

    public void loadDataFromPrefs() {
        int characterCount = characters.Count;
        for (int i = 0; i < characterCount; i++) {
            loadCharacterFromPrefs(i);
        }
    }

    /// <summary>
    /// Writes every character's current prefsParams, in list order.
    /// </summary>
    public void saveCharacters() {
       int characterCount = characters.Count;
        for (int i = 0; i < characterCount; i++) {
            saveCharacterPrefs(i);
        }
    }
    
    public void saveCharacterPrefs(int number) {
        if (number > characters.Count || number < 0) {
            Debug.LogError("Character.saves : index is out of range");
            return;
        }
        PrefsKeys.saveStuff(characters[number].prefsParams);
    }
}
