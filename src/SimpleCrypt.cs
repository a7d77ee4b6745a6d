/*
 * Stores strings, ints and floats in PlayerPrefs as encoded text. Each value is turned into a
 * string, its ASCII bytes are written as decimal numbers, and a randomly chosen separator goes
 * between each pair of numbers. Readers split on every separator, turn each number back into a
 * char, then parse the rebuilt string as the requested type. Every type is saved with
 * PlayerPrefs.SetString, so values must be read back through this class.
 */
using System;
using UnityEngine;
using Rand = UnityEngine.Random;


 public static class SimpleCrypt
 {

     // Change the strings below to your liking, make sure you use strings of different lengths
     // but keep the overall length low - 5 strings for example 5-10 chars in length
     static string[] stringSeparators = { "!#<031>?", "#<029>!", "#<920>#", "#<820##", "#<075>#" };
	 static string empty_string = "$%$";
	 static bool debug_enabled = false;

 	public static bool HasKey(string key){
 		return PlayerPrefs.HasKey(key);
 	}

 	public static void SetString(string key, string value){
 		if(debug_enabled) Debug.Log("setstring key " + key + " value " + value);
 		string ascii = stringToASCII(value);

 		PlayerPrefs.SetString(key, ascii);
 	}

 	public static void SetFloat(string key, float value){
 		string ascii = floatToASCII(value);

 		PlayerPrefs.SetString(key, ascii);
 	}

 	public static void SetInt(string key, int value){
 		string ascii = intToASCII(value);

 		PlayerPrefs.SetString(key, ascii);
 	}

 	public static string GetString(string key){
 		if(debug_enabled) Debug.Log("getstring key " + key);
 		return getStringFromASCII( PlayerPrefs.GetString(key) );
 	}

 	public static string GetString(string key, string default_value){
 		if(debug_enabled) Debug.Log("getstring key " + key + " default value " + default_value);
 		if (PlayerPrefs.HasKey(key))
 			return getStringFromASCII( PlayerPrefs.GetString(key) );

 		return default_value;
 	}

	public static int GetInt(string key){
 		if(debug_enabled) Debug.Log("getint start " + key);
 		// A missing key gives an empty string from PlayerPrefs, which getIntFromASCII turns into
 		// 0.
 		return getIntFromASCII( PlayerPrefs.GetString(key) );
 	}

 	public static int GetInt(string key, int default_value){
 		if(debug_enabled) Debug.Log("getint start " + key + " default value " + default_value);
 		// The default is used only when the key is missing; a key that is present is always
 		// decoded.
 		if (PlayerPrefs.HasKey(key)){
 			if(debug_enabled) Debug.Log("HAS KEY , VALUE IS " + PlayerPrefs.GetString(key));
 			return getIntFromASCII( PlayerPrefs.GetString(key) );
 		}
		if(debug_enabled) Debug.Log(" NO KEY! RETURNING DEFAULT");
 		return default_value;
 	}

 	public static float GetFloat(string key){
 		if(debug_enabled) Debug.Log("getfloat start " + key);
 		return getFloatFromASCII( PlayerPrefs.GetString(key) );
 	}

 	public static float GetFloat(string key, float default_value){
 		if(debug_enabled) Debug.Log("getfloat start " + key);
 		if ( PlayerPrefs.HasKey(key))
 			return getFloatFromASCII( PlayerPrefs.GetString(key) );
 		return default_value;
 	}




 	private static string floatToASCII(float input){
 		if(debug_enabled) Debug.Log("floatToASCII start " + input);
 		return stringToASCII( input.ToString() );
 	}

 	private static string intToASCII(int input){
 		if(debug_enabled) Debug.Log("intToASCII start " + input);
 		return stringToASCII( input.ToString() );
 	}

 	private static string longToASCII(long input){
 		if(debug_enabled) Debug.Log("longToASCII start " + input);
 		return stringToASCII( input.ToString() );
 	}

 	private static string stringToASCII(string input){
 		if(debug_enabled) Debug.Log("stringToASCII start " + input + " input length " + input.Length);
 		bool firstLetter = true;
 		string output = string.Empty;
 		// For example, "AB" gives bytes 65 and 66, stored as 65, then a separator, then 66; the
 		// first byte never gets a separator before it.
 		byte[] ascii = System.Text.Encoding.ASCII.GetBytes(input);

 		for(int i = 0; i < ascii.Length; i++) {
 			if (firstLetter) {
 				output += ascii[i].ToString();
 				firstLetter = false;
 			}
 			else {
 				int randomNumber = Rand.Range(0, stringSeparators.Length - 1);
 				output += stringSeparators[randomNumber] + ascii[i].ToString();
 			}
 		}
 		return output;
 	}

 	private static string getStringFromASCII(string input){
 		if(debug_enabled) Debug.Log("getStringFromASCII start " + input + " length " + input.Length);
 		// An empty stored value decodes to an empty string instead of reaching int.Parse.
 		if (input.Length == 0) // empty string
 			return string.Empty;

 		string output = string.Empty;
 		// Splitting on all separators leaves one decimal byte per element, so the example "65",
 		// separator, "66" becomes 'A' and 'B', giving "AB".
 		string[] words = input.Split(stringSeparators, StringSplitOptions.None);
 		for (int i = 0; i < words.Length; i++) {
 			if(debug_enabled) Debug.Log("char : " + words[i]);
 			output += Convert.ToChar( int.Parse(words[i]) );
 		}
 		return output;
 	}

 	private static float getFloatFromASCII(string input){
 		if(debug_enabled) Debug.Log("getFloatFromASCII " + input);
 		return float.Parse( getStringFromASCII(input) );
 	}

 	private static int getIntFromASCII(string input){
 		if(debug_enabled) Debug.Log("getIntFromASCII " + input);
 		string value = getStringFromASCII(input);
 		// A missing or empty value reads as 0 instead of being parsed.
 		if (value == string.Empty) value = "0";
 			return int.Parse( value );
 	}

 	private static long getLongFromASCII(string input){
 		if(debug_enabled) Debug.Log("getLongFromASCII " + input);
 		return long.Parse( getStringFromASCII(input) );
 	}

 }
