using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

public class BrainCloudJsonHelper : MonoBehaviour {

    //brainCloud API returns data as LitJson.JsonData. This is a serialized JSON object
    //It can either be object (dictionary) or an array. You can check by calling IsObject or IsArray
    //If you have an object, you can cast it to "IDictionary". You can read the dictionary's value for the specified key
    //You can also lookup the value by using the key
    //If you have an Array, you can cast the item to "IList" or "Collections.IList"

    public static bool JsonDataContainsKey(JsonData data, string key) {
        if (data == null) {
            return false;
        }
        if (!data.IsObject) {
            return false;
        }
        System.Collections.IDictionary dictionary = (System.Collections.IDictionary)data;
        if (dictionary == null) {
            return false;
        }

        if (dictionary.Contains(key)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null unless data is a JSON object, so the result can go straight to
    /// tDictionaryContainsKey.
    /// </summary>
    public static System.Collections.IDictionary getDictionaryFromJsonData(JsonData data) {
        if (data == null) {
            return null;
        }
        if (!data.IsObject) {
            return null;
        }
        return (System.Collections.IDictionary)data;
    }

    /// <summary>
    /// A null dictionary counts as missing every key.
    /// </summary>
    public static bool tDictionaryContainsKey(System.Collections.IDictionary tdictionary, string key) {
        if (tdictionary == null) {
            return false;
        }

        if (tdictionary.Contains(key)) {
            return true;
        }
        return false;
    }

}
