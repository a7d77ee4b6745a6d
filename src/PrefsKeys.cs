/*
 * Builds string keys for saved game state and reads and writes values under them through
 * SimpleCrypt, so callers never assemble keys themselves. Per-level keys start from
 * getLevelMainKey and add a suffix, and per-item keys start from getStuffMainKey. Spawn and door
 * keys join a fixed prefix with an id or with level main keys. Flags are stored as ints, where 1
 * means true and any other value reads as false, and the last-played time is stored as a decimal
 * string. Level and item records are first written by the initialize methods, guarded by an
 * Initialized marker, and then read or updated field by field.
 */
using UnityEngine;
using System;

public static class PrefsKeys
{
		/// <summary>
		/// Level categories. Their names go into keys through ToString and are parsed back by
		/// getLevelFromBaseKey, so renaming a member changes every key built from it and makes
		/// stored names fail to parse.
		/// </summary>
		public enum LevelType
		{
			None,
			House,
			Garden,
			Map
		}

		/// <summary>
		/// Each member is mapped to a suffix in getLevelKey, and all eleven members have a case
		/// there.
		/// </summary>
		public enum LevelKey
		{
				Unlocked,
				Played,
				LastPlayedTime,
				Stars,
				Record,
				TotalPlayedCnt,
				TotalTimePlayed,
				TotalTimeChallengeStarted,
				TotalTimeChallengeFinished,
				Initialized,
				Purchased
		}

		/// <summary>
		/// Character is folded into Cat by every stuff key builder, so both types read and write
		/// the same entries.
		/// </summary>
		public enum StuffType
		{
			Cat,
			Glasses,
			Shoes,
			Hat,
			Collar,
			Character
		}

		/// <summary>
		/// Mapped to suffixes in getStuffKey. saveStuff never writes the Initialized marker; only
		/// initializeStuff and saveStuffKey do.
		/// </summary>
		public enum StuffKey
		{
			Visible,
			Unlocked,
			Purchased,
			Used,
			Initialized
		}

	


		/// <summary>
		/// Global totals and flags stored under fixed keys that are not tied to any level.
		/// </summary>
		public static string totalTimeChallengesStarted = "totalTimeChallengesStarted";
		public static string totalTimeChallengesFinished = "totalTimeChallengesFinished";
		public static string totalPointsTimeChallenge = "totalPointsTimeChallenge";
		public static string totalPointsFreePlay = "totalPointsFreePlay";
		public static string wasTimeToUpgradeShown = "wasTimeToUpgradeShown";

		/// <summary>
		/// The stored key is the text on the right, not the field name, and data already saved
		/// lives under that text.
		/// </summary>
		public static string	isForceingCharacterUpgrade = "isForceingCatUpgrade";
		public static string characterForceToBuyIndex = "characterForceToBuyIndex";



		/// <summary>
		/// Prefix for the selected item index of each stuff type, for example selectedStuff_Hat.
		/// </summary>
		public static string selectedStuffBase = "selectedStuff_";

		/// <summary>
		/// Base keys for stored level references. setLevelFromBaseKey appends the Type, Number and
		/// Floor sub-keys to each of them.
		/// </summary>
		public static string levelSelected = "levelSelected";
		public static string levelPreviousPlayed = "levelPrevious";
		public static string isTimeChallengeActive = "timeChallengeActive";

		/// <summary>
		/// Base keys for the from and to levels of the active door, stored the same way as
		/// levelSelected.
		/// </summary>
		public static string doorPointActiveFrom = "doorPointActiveFrom";
		public static string doorPointActiveTo = "doorPointActiveTo";


		/// <summary>
		/// Sub-key suffixes for a stored level reference. They are private, so only the base-key
		/// helpers build them.
		/// </summary>
		private static string levelSub_type = "Type";
		private static string levelSub_floor = "Floor";
		private static string levelSub_number = "Number";


		/// <summary>
		/// Suffixes appended to a level main key. Several match the stuff suffixes, but the level_
		/// prefix keeps the two key families apart.
		/// </summary>
		private static string level_Initialized = "_initialized";
		private static string level_Unlocked = "_unlocked";
		private static string level_purchased = "_purchased";
		private static string level_Played = "_played";
		private static string level_LastPlayedTime = "_lastPlayed";
		private static string level_record = "_record";
		private static string level_stars = " _stars";
		private static string level_timesPlayed = "_playedCnt";
		private static string level_totalTime = "_totalTimePlayed";
		private static string level_timeChallengesStarted = "_tcStarted";
		private static string level_timeChallengesFinished = "_tcFinished";

		/// <summary>
		/// Suffixes appended to a stuff main key such as Cat_2.
		/// </summary>
		private static string stuff_visible = "_visible";
		private static string stuff_unlocked = "_unlocked";
		private static string stuff_purchased = "_purchased";
		private static string stuff_used = "_used";
		private static string stuff_initialized = "_initialized";


		/// <summary>
		/// Spawn keys are spawn_, then count_ or event_, then the spawn id, with a level main key
		/// appended to the id in the per-level variants.
		/// </summary>
		public static string spawnBase = "spawn_";
		public static string spawnCount = "count_";
		public static string spawnEvent = "event_";


		/// <summary>
		/// Prefix for door-seen flags; the main keys of the from and to levels follow it.
		/// </summary>
		public static string doorDisplayed = "doorDisplayed_";
	
		//returns base key used to retrieve keys related to given level
		public static string getLevelMainKey (LevelType type, int number, int partNumber)
		{
				// Joins a prefix, the type name, the number, an underscore and the part number, so
				// House, 2, 1 gives level_House2_1. Type names contain no digits, so the number
				// starts exactly where the name ends.
				string mainKey = "level_";
				mainKey += type.ToString ();
				mainKey += number.ToString ();
				mainKey += "_";
				mainKey += partNumber.ToString ();
		
				return (mainKey);
		}
		//returns key used to get key of type in parameters from given level
		public static string getLevelKey (LevelType type, int number, int partNumber, LevelKey keyType)
		{
				// Appends the suffix for keyType to the main key, so Garden, 3, 0 with Played
				// gives level_Garden3_0_played.
				string key = getLevelMainKey (type, number, partNumber);
		
				switch (keyType) {
				case LevelKey.LastPlayedTime:
						key += level_LastPlayedTime;
						break;
				case LevelKey.Played:
						key += level_Played;
						break;
				case LevelKey.Record:
						key += level_record;
						break;
				case LevelKey.Stars:
						key += level_stars;
						break;
				case LevelKey.TotalPlayedCnt:
						key += level_timesPlayed;
						break;
				case LevelKey.TotalTimeChallengeFinished:
						key += level_timeChallengesFinished;
						break;
				case LevelKey.TotalTimeChallengeStarted:
						key += level_timeChallengesStarted;
						break;
				case LevelKey.TotalTimePlayed:
						key += level_totalTime;
						break;
				case LevelKey.Unlocked:
						key += level_Unlocked;
						break;
				case LevelKey.Initialized:
						key += level_Initialized;
						break;
				case LevelKey.Purchased:
						key += level_purchased;
						break;
			
				}
		
				return (key);
		}

		//returns LevelPrefs that countain data about given levell
		public static LevelPrefs loadLevelData (LevelParams level)
		{
				// Uses the same main key as initializeLevel, so an initialized level comes back
				// with all of its stored fields.
				LevelPrefs loaded = new LevelPrefs ();
		
				string key = getLevelMainKey (level.type, level.number, level.partNumber);
		
				// A level that never went through initializeLevel comes back as a fresh
				// LevelPrefs, and no field is read.
				if (!SimpleCrypt.HasKey (key + PrefsKeys.level_Initialized)) {
			//Not nessecery to be initialized
						return loaded;
				}

		
				// Only a stored 1 counts as true; a missing key reads as 0, which is false.
				if (SimpleCrypt.GetInt (key + PrefsKeys.level_Initialized, 0) == 1) {
						loaded.initialized = true;
				} else {
						loaded.initialized = false;
				}
		
				if (SimpleCrypt.GetInt (key + PrefsKeys.level_Unlocked, 0) == 1) {
						loaded.unlocked = true;
				} else {
						loaded.unlocked = false;
				}
		
				if (SimpleCrypt.GetInt (key + PrefsKeys.level_Played, 0) == 1) {
						loaded.played = true;
				} else {
						loaded.played = false;
				}

				if (SimpleCrypt.GetInt (key + PrefsKeys.level_purchased, 0) == 1) {
						loaded.purchased = true;
				} else {
						loaded.purchased = false;
				}
		
				// The last-played time is kept as a decimal string and parsed to a long.
				// Convert.ToInt64 throws a FormatException if the stored text is not a whole
				// number.
				loaded.lastPlayedTime = Convert.ToInt64 (SimpleCrypt.GetString (key + PrefsKeys.level_LastPlayedTime, "0"));
				// Each missing numeric entry defaults to 0.
				loaded.record = SimpleCrypt.GetInt (key + PrefsKeys.level_record, 0);
				loaded.stars = SimpleCrypt.GetInt (key + PrefsKeys.level_stars, 0);
				loaded.timeChallengesFinished = SimpleCrypt.GetInt (key + PrefsKeys.level_timeChallengesFinished, 0);
				loaded.timeChallengesStarted = SimpleCrypt.GetInt (key + PrefsKeys.level_timeChallengesStarted, 0);
				loaded.timesPlayed = SimpleCrypt.GetInt (key + PrefsKeys.level_timesPlayed, 0);
				loaded.totalTime = SimpleCrypt.GetFloat (key + PrefsKeys.level_totalTime, 0);
		
				return loaded;
		
		}





		/// <summary>
		/// Every typed helper below builds its key through getLevelKey. initializeLevel writes
		/// LastPlayedTime as a string and TotalTimePlayed as a float, so read those two through the
		/// string and float helpers.
		/// </summary>
		public static int getLevelKeyInt (LevelParams level, PrefsKeys.LevelKey keyType, int defaultValue)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				return SimpleCrypt.GetInt (key, defaultValue);
		}

		public static void setLevelKeyInt (LevelParams level, PrefsKeys.LevelKey keyType, int value)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
				
				SimpleCrypt.SetInt (key, value);
		}


		/// <summary>
		/// With no default given, what a missing key returns is left to SimpleCrypt.GetInt.
		/// </summary>
		public static int getLevelKeyInt (LevelParams level, PrefsKeys.LevelKey keyType)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				return SimpleCrypt.GetInt (key);
		}


		public static string getLevelKeyString (LevelParams level, PrefsKeys.LevelKey keyType, string defaultValue)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				return SimpleCrypt.GetString (key, defaultValue);
		}

		public static void setLevelKeyString (LevelParams level, PrefsKeys.LevelKey keyType, string value)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				SimpleCrypt.SetString (key, value);
		}

		/// <summary>
		/// With no default given, what a missing key returns is left to SimpleCrypt.GetString.
		/// </summary>
		public static string getLevelKeyString (LevelParams level, PrefsKeys.LevelKey keyType)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				return SimpleCrypt.GetString (key);
		}


		/// <summary>
		/// The default is mapped to 1 or 0 before the read, so a missing key returns defaultValue,
		/// and any stored value other than 1 reads as false.
		/// </summary>
		public static bool getLevelKeyBool (LevelParams level, PrefsKeys.LevelKey keyType, bool defaultValue)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				int defInt = 0;
				if (defaultValue) {
						defInt = 1;
				}
			
				if (SimpleCrypt.GetInt (key, defInt) == 1) {
						return true;
				} else {
						return false;
				}
		}

		/// <summary>
		/// Writes the flag as 1 or 0, the encoding every bool reader in this class expects.
		/// </summary>
		public static void setLevelKeyBool (LevelParams level, PrefsKeys.LevelKey keyType, bool value)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				if (value) {
						SimpleCrypt.SetInt (key, 1);
				} else {
						SimpleCrypt.SetInt (key, 0);
				}
		
		}

		/// <summary>
		/// A missing key reads as false.
		/// </summary>
		public static bool getLevelKeyBool (LevelParams level, PrefsKeys.LevelKey keyType)
		{
		
				return getLevelKeyBool (level, keyType, false);
		}


		/// <summary>
		/// TotalTimePlayed is the only level field that initializeLevel writes as a float.
		/// </summary>
		public static float getLevelKeyFloat (LevelParams level, PrefsKeys.LevelKey keyType, float defaultValue)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				return SimpleCrypt.GetFloat (key, defaultValue);
		}

		public static void setLevelKeyFloat (LevelParams level, PrefsKeys.LevelKey keyType, float value)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				SimpleCrypt.SetFloat (key, value);
		}
		public static float getLevelKeyFloat (LevelParams level, PrefsKeys.LevelKey keyType)
		{
				string key = getLevelKey (level.type, level.number, level.partNumber, keyType);
			
				return SimpleCrypt.GetFloat (key);
		}

	









		//initialize given level - set it's keys to default values
		public static void initializeLevel (LevelParams level, bool isUnlocked)
		{
				// Passes the fields of level on to the overload below.
				initializeLevel (level.type, level.number, level.partNumber, isUnlocked);
		}

		public static void initializeLevel (LevelType type, int number, int partNumber, bool isUnlocked)
		{
		
				string key = getLevelMainKey (type, number, partNumber);
					
				// Only the presence of the Initialized marker is checked, not its value. An
				// already initialized level keeps all its data, and isUnlocked is ignored for it.
				if (SimpleCrypt.HasKey (key + PrefsKeys.level_Initialized)) {
						return;
			
				}
			
				if (isUnlocked) {
						SimpleCrypt.SetInt (key + PrefsKeys.level_Unlocked, 1);
				} else {
						SimpleCrypt.SetInt (key + PrefsKeys.level_Unlocked, 0);
				}
			
				// Every counter, score and flag starts at zero. LastPlayedTime is written as the
				// string 0 so that loadLevelData can parse it as a long.
				SimpleCrypt.SetFloat (key + PrefsKeys.level_totalTime, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_timesPlayed, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_timeChallengesStarted, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_timeChallengesFinished, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_stars, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_record, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_purchased, 0);
				SimpleCrypt.SetInt (key + PrefsKeys.level_Played, 0);
				SimpleCrypt.SetString (key + PrefsKeys.level_LastPlayedTime, "0");
			
				// The marker is written last, so its presence shows that all the defaults above
				// were written first.
				SimpleCrypt.SetInt (key + PrefsKeys.level_Initialized, 1);
		}







		/// <summary>
		/// Overwrites the global total outright; increaseTimeChallengesStarted adds to it instead.
		/// </summary>
		public static void setTimeChallengesStarted (int val)
		{
				SimpleCrypt.SetInt (PrefsKeys.totalTimeChallengesStarted, val);
		}

		public static int getTimeChallengesStarted ()
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalTimeChallengesStarted);
		}

		public static int getTimeChallengesStarted (int defaultVal)
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalTimeChallengesStarted, defaultVal);
		}

		public static void increaseTimeChallengesStarted (int val)
		{
				// Adds to the stored total, read with default 0, so stored 4 plus 2 saves 6, and a
				// missing key simply saves val. In C#'s default unchecked context the sum wraps
				// past int.MaxValue.
				val += getTimeChallengesStarted (0);
			
				SimpleCrypt.SetInt (PrefsKeys.totalTimeChallengesStarted, val);
		}



		public static void setTimeChallengesFinished (int val)
		{

				Debug.Log ("SeT TC FINISHED : " + val + " --------------------------------------------- - - - -   99999999----------");

				SimpleCrypt.SetInt (PrefsKeys.totalTimeChallengesFinished, val);
		}
		
		public static int getTimeChallengesFinished ()
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalTimeChallengesFinished);
		}
		
		public static int getTimeChallengesFinished (int defaultVal)
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalTimeChallengesFinished, defaultVal);
		}
		
		public static void increaseTimeChallengesFinished (int val)
		{
				// Writes through setTimeChallengesFinished, so each increase also produces that
				// method's debug log line.
				val += getTimeChallengesFinished (0);

				setTimeChallengesFinished (val);
		}




		public static void setTotalPointsTimeChallenge (int val)
		{
				SimpleCrypt.SetInt (PrefsKeys.totalPointsTimeChallenge, val);
		}
		
		public static int getTotalPointsTimeChallenge ()
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalPointsTimeChallenge);
		}
		
		public static int getTotalPointsTimeChallenge (int defaultVal)
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalPointsTimeChallenge, defaultVal);
		}
		
		/// <summary>
		/// Reads with default 0 and stores the sum, so a missing total starts from 0.
		/// </summary>
		public static void addTotalPointsTimeChallenge (int val)
		{
				SimpleCrypt.SetInt (PrefsKeys.totalPointsTimeChallenge, SimpleCrypt.GetInt (PrefsKeys.totalPointsTimeChallenge, 0) + val);
		}






		public static void setTotalPointsFreePlay (int val)
		{
				SimpleCrypt.SetInt (PrefsKeys.totalPointsFreePlay, val);
		}
		
		/// <summary>
		/// This parameterless overload leaves the missing-key result to SimpleCrypt.
		/// </summary>
		public static int getTotalPointsFreePlay ()
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalPointsFreePlay);
		}
		
		public static int getTotalPointsFreePlay (int defaultVal)
		{
				return SimpleCrypt.GetInt (PrefsKeys.totalPointsFreePlay, defaultVal);
		}
		
		public static void addTotalPointsFreePlay (int val)
		{
				// Same read-add-store as addTotalPointsTimeChallenge, under the free-play key.
				SimpleCrypt.SetInt (PrefsKeys.totalPointsFreePlay, SimpleCrypt.GetInt (PrefsKeys.totalPointsFreePlay, 0) + val);
		}






		/// <summary>
		/// Takes an int default; only a stored or default value of exactly 1 gives true.
		/// </summary>
		public static bool getTimeToUpgradeShown (int defaultVal)
		{
				int val = SimpleCrypt.GetInt (PrefsKeys.wasTimeToUpgradeShown, defaultVal);
				if (val == 1) {
						return true;
				} else {
						return false;
				}
		}

		public static void setTimeToUpgradeShown (bool wasShown)
		{
				int intVal = 0;
				if (wasShown) {
						intVal = 1;
				}
			
				SimpleCrypt.SetInt (PrefsKeys.wasTimeToUpgradeShown, intVal);
		}




	/// <summary>
	/// Uses the same int flag encoding as getTimeToUpgradeShown, under the
	/// isForceingCharacterUpgrade key.
	/// </summary>
	public static bool getForceingCharacterUpgrade(int defaultVal)
	{
		int val = SimpleCrypt.GetInt (PrefsKeys.isForceingCharacterUpgrade, defaultVal);
		if (val == 1) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}
	
	public static void setForceingCharacterUpgrade (bool force)
	{
		int intVal = 0;
		if (force) 
		{
			intVal = 1;
		}
		
		SimpleCrypt.SetInt (PrefsKeys.isForceingCharacterUpgrade, intVal);
	}




	/// <summary>
	/// Returns defaultVal when no index has been stored.
	/// </summary>
	public static int getCharacterForceToBuyIndex (int defaultVal)
	{
		return SimpleCrypt.GetInt (PrefsKeys.characterForceToBuyIndex, defaultVal);
	}
	
	public static void setCharacterForceToBuyIndex (int forceCharacterIndex)
	{

		SimpleCrypt.SetInt (PrefsKeys.characterForceToBuyIndex, forceCharacterIndex);
	}
	

		

		public static void setTimeChallengeActive (bool isActive)
		{
				if (isActive) {
						SimpleCrypt.SetInt (isTimeChallengeActive, 1);
				} else {
						SimpleCrypt.SetInt (isTimeChallengeActive, 0);
				}
		}

		public static bool getTimeChallengeActive ()
		{
				// A missing key reads as inactive.
				if (SimpleCrypt.GetInt (isTimeChallengeActive, 0) == 1) {
						return true;
				} else {
						return false;
				}
		}






		/// <summary>
		/// Stores the level through setLevelFromBaseKey under levelSelected, where getLevelSelected
		/// reads it back.
		/// </summary>
		public static void setLevelSelected (LevelType type, int number, int partNumber)
		{

				setLevelFromBaseKey (PrefsKeys.levelSelected, type, number, partNumber);
		}


		public static void setLevelSelected (LevelParams levelParams)
		{
				setLevelFromBaseKey (PrefsKeys.levelSelected, levelParams.type, levelParams.number, levelParams.partNumber);
		
		}

		/// <summary>
		/// If nothing was ever stored, getLevelFromBaseKey returns a Map level with number 0 and
		/// floor 0.
		/// </summary>
		public static LevelParams getLevelSelected ()
		{
				
		
				return getLevelFromBaseKey (PrefsKeys.levelSelected);
				
		}


		/// <summary>
		/// Reads the same doorPointActiveFrom entries as the private getDoorPointFrom.
		/// </summary>
		public static LevelParams getDoorFrom ()
		{
		
				return getLevelFromBaseKey (doorPointActiveFrom);
		
		}
		
		
		public static LevelParams getDoorTo ()
		{
		
				return getLevelFromBaseKey (doorPointActiveTo);
	
		}





		/// <summary>
		/// Uses the same storage scheme as setLevelSelected, under the levelPrevious base key.
		/// </summary>
		public static void setLevelPreviousPlayed (LevelType type, int number, int partNumber)
		{
		
				setLevelFromBaseKey (PrefsKeys.levelPreviousPlayed, type, number, partNumber);
		}
		
		
		public static void setLevelPreviousPlayed (LevelParams levelParams)
		{
				setLevelFromBaseKey (PrefsKeys.levelPreviousPlayed, levelParams.type, levelParams.number, levelParams.partNumber);
				
		}
		
		public static LevelParams getLevelPreviousPlayed ()
		{
			
		
				return getLevelFromBaseKey (PrefsKeys.levelPreviousPlayed);
		}
		

		
		
		
		
		
		
	
		//get params of level fro mgiven base key
		private static LevelParams getLevelFromBaseKey (string baseKey)
		{
				// Missing entries default to Map, 0 and 0. Enum.Parse ignores case but throws an
				// ArgumentException if the stored text names no LevelType.
				string strType = SimpleCrypt.GetString (baseKey + PrefsKeys.levelSub_type, "Map");
				PrefsKeys.LevelType lvlType = (LevelType)System.Enum.Parse (typeof(LevelType), strType, true);
				
				
				// Only the Type, Number and Floor sub-keys are read; the main-key string that
				// setLevelFromBaseKey writes under the bare base key is not read here.
				int lvlNumber = SimpleCrypt.GetInt (baseKey + PrefsKeys.levelSub_number, 0);
						
				int floorNumber = SimpleCrypt.GetInt (baseKey + PrefsKeys.levelSub_floor, 0);
						
				// The values are passed to the LevelParams constructor in the order type, number,
				// floor.
				return (new LevelParams (lvlType, lvlNumber, floorNumber));
		}
		

		



		//set level from base key
		private static void setLevelFromBaseKey (string baseKey, LevelType type, int number, int partNumber)
		{
				//set this level as level selected
				SimpleCrypt.SetString (baseKey, getLevelMainKey (type, number, partNumber));
				
				// The type is stored by name so getLevelFromBaseKey can parse it back; number and
				// partNumber go under the Number and Floor sub-keys.
				SimpleCrypt.SetString (baseKey + PrefsKeys.levelSub_type, type.ToString ());
				SimpleCrypt.SetInt (baseKey + PrefsKeys.levelSub_number, number);
				SimpleCrypt.SetInt (baseKey + PrefsKeys.levelSub_floor, partNumber);
				
		}
		
		
		
		/// <summary>
		/// Makes the same four writes as the overload above, taking the values from level.
		/// </summary>
		private static void setLevelFromBaseKey (string baseKey, LevelParams level)
		{
				//set this level as level selected
				SimpleCrypt.SetString (baseKey, getLevelMainKey (level.type, level.number, level.partNumber));
				
				SimpleCrypt.SetString (baseKey + PrefsKeys.levelSub_type, level.type.ToString ());
				SimpleCrypt.SetInt (baseKey + PrefsKeys.levelSub_number, level.number);
				SimpleCrypt.SetInt (baseKey + PrefsKeys.levelSub_floor, level.partNumber);
				
		}
		
		
		
		/// <summary>
		/// Records the door's source level; setDoorPointTo records its destination.
		/// </summary>
		public static void setDoorPointFrom (LevelParams levelFrom)
		{
				PrefsKeys.setLevelFromBaseKey (doorPointActiveFrom, levelFrom);
		}

		public static void setDoorPointTo (LevelParams levelTo)
		{	
				setLevelFromBaseKey (doorPointActiveTo, levelTo);
		}
		
		private static LevelParams getDoorPointFrom ()
		{
				return getLevelFromBaseKey (doorPointActiveFrom);
		}
		
		private static LevelParams getDoorPointTo ()
		{
				
				return getLevelFromBaseKey (doorPointActiveTo);
				
		}






		//Stuff

		public static int getSelectedStuff (StuffType type)
		{
				// Builds selectedStuff_ plus the type name, for example selectedStuff_Hat.
				string key = selectedStuffBase;
				
				
				// Character shares the Cat entry, so selecting under either type changes the value
				// both read.
				if (type == StuffType.Character) {
						type = StuffType.Cat;
				}
		
				key += type.ToString ();
						
				// With no default given, what a missing key returns is left to SimpleCrypt.
				return SimpleCrypt.GetInt (key);
		}



		public static int getSelectedStuff (StuffType type, int defaultValue)
		{
				string key = selectedStuffBase;
		
		
				if (type == StuffType.Character) {
						type = StuffType.Cat;
				}
		
				key += type.ToString ();
		
				return SimpleCrypt.GetInt (key, defaultValue);
		}

		
		
		public static void setSelectedStuff (StuffType type, int value)
		{
				string key = selectedStuffBase;
				
				if (type == StuffType.Character) {
						type = StuffType.Cat;
				}
				
				key += type.ToString ();
				
				SimpleCrypt.SetInt (key, value);
		}

		
		
		
		//returns base key used to retrieve keys related to given stuff
		private static string getStuffMainKey (StuffType type, int number)
		{
				// type is a copy of the caller's value, so this mapping does not change it.
				// getStuffParams therefore keeps Character in the object it returns while reading
				// Cat keys.
				if (type == StuffType.Character) {
						type = StuffType.Cat;
				}


				// The number is appended after an underscore, so Hat and 2 give Hat_2.
				string mainKey = type.ToString () + "_" + number;
			

		
				
				return (mainKey);
		}
		
		
		private static string getStuffKey (StuffType type, int number, StuffKey keyType)
		{
				// Appends one suffix for each StuffKey, so Hat, 2 and Used give Hat_2_used.
				string key = getStuffMainKey (type, number);
				
				switch (keyType) {
				
				case StuffKey.Purchased:
						key += stuff_purchased;
						break;
				case StuffKey.Visible:
						key += stuff_visible;
						break;
				case StuffKey.Unlocked:
						key += stuff_unlocked;
						break;
				case StuffKey.Used:
						key += stuff_used;
						break;
				case StuffKey.Initialized:
						key += stuff_initialized;
						break;
				}
				
				return (key);
		}



		/// <summary>
		/// Writes a single flag as 1 or 0; with keyType Initialized it writes the marker that
		/// initializeStuff checks.
		/// </summary>
		public static void saveStuffKey (StuffType type, int number, StuffKey keyType, bool value)
		{
				string key = getStuffKey (type, number, keyType);
		
				if (value) {
						SimpleCrypt.SetInt (key, 1);
				} else {
						SimpleCrypt.SetInt (key, 0);
				}
		}

		public static StuffParams getStuffParams (StuffType type, int number)
		{
		
				string key = getStuffMainKey (type, number);

				// Starts with every flag false and sets only the flags stored as 1, so an item
				// that was never saved comes back all false and id is left unset.
				StuffParams stuff = new StuffParams (type, number, false, false, false, false);
		
				if (SimpleCrypt.GetInt (key + PrefsKeys.stuff_visible, 0) == 1) {
						stuff.visible = true;
				}
		
				if (SimpleCrypt.GetInt (key + PrefsKeys.stuff_used, 0) == 1) {
						stuff.used = true;
				}
		
				if (SimpleCrypt.GetInt (key + PrefsKeys.stuff_unlocked, 0) == 1) {
						stuff.unlocked = true;
				}
		
				if (SimpleCrypt.GetInt (key + PrefsKeys.stuff_purchased, 0) == 1) {
						stuff.purchased = true;
				}
		
		
		

				
				return stuff;
		
		}
		
		
		//Save stuff data
		public static void saveStuff (StuffParams stuff)
		{
				// Writes all four flags as 1 or 0 but leaves the Initialized marker to
				// initializeStuff.
				string key = getStuffMainKey (stuff.type, stuff.number);

				if (stuff.visible) {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_visible, 1);
				} else {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_visible, 0);
				}
		
				if (stuff.used) {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_used, 1);
				} else {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_used, 0);
				}
		
				if (stuff.purchased) {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_purchased, 1);
				} else {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_purchased, 0);
				}
		
				if (stuff.unlocked) {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_unlocked, 1);
				} else {
						SimpleCrypt.SetInt (key + PrefsKeys.stuff_unlocked, 0);
				}
		
		}
		
		
		public static void initializeStuff (StuffParams stuff)
		{
		
				string key = getStuffMainKey (stuff.type, stuff.number);

				// The marker's presence alone decides, so an item that already has the marker
				// never has its stored flags replaced by the values in stuff.
				if (SimpleCrypt.HasKey (key + PrefsKeys.stuff_initialized)) {
						return;	//already exist - no need to save it again
			
				}

				saveStuff (stuff);

				// The marker is written after saveStuff, in the same order initializeLevel uses.
				SimpleCrypt.SetInt (key + stuff_initialized, 1);
			
		}

		public static bool getStuffParam (StuffType type, int number, StuffKey keyType)
		{
				string key = getStuffKey (type, number, keyType);
		
				// A missing key reads as 0, which is false.
				int val = SimpleCrypt.GetInt (key, 0);
		
				if (val == 1) {
						return true;
				} else {
						return false;
				}
		}







		//Spawns
		
		//get number of times given spawn (currently spawned) was visible
		public static int getSpawnCount (string spawnID, int defaultValue)
		{
				// The key is spawn_count_ plus the id, so id tree gives spawn_count_tree.
				string key = PrefsKeys.spawnBase + PrefsKeys.spawnCount + spawnID;
				return SimpleCrypt.GetInt (key, defaultValue);
		}

	
		public static int getSpawnCount (string spawnID, int defaultValue, LevelParams level)
		{
				// Appends the level main key to the id, so tree on House 1 part 0 gives
				// spawn_count_treelevel_House1_0. That counter is separate from the global one and
				// from the same id on other levels.
				spawnID += getLevelMainKey (level.type, level.number, level.partNumber);
				return getSpawnCount (spawnID, defaultValue);
		}

		
		public static void setSpawnCount (string spawnID, int value)
		{
				string key = PrefsKeys.spawnBase + PrefsKeys.spawnCount + spawnID;
				SimpleCrypt.SetInt (key, value);
		}

		
		public static void setSpawnCount (string spawnID, int value, LevelParams level)
		{
				spawnID += getLevelMainKey (level.type, level.number, level.partNumber);
				setSpawnCount (spawnID, value);
		}

		
		
		public static void increaseSpawnCount (string spawnID, int increaseValue, LevelParams level)
		{
				// Builds the same key as setSpawnCount with a level, but inline, so the two
				// formats must change together.
				spawnID += getLevelMainKey (level.type, level.number, level.partNumber);
				
				string key = PrefsKeys.spawnBase;
				key += PrefsKeys.spawnCount;
				key += spawnID;
				
				
				// A missing counter starts at 0 before increaseValue is added.
				int nowVal = SimpleCrypt.GetInt (key, 0);
				nowVal += increaseValue;
				SimpleCrypt.SetInt (key, nowVal);
		}
		//& on all levels
		public static void increaseSpawnCount (string spawnID, int increaseValue)
		{
				string key = PrefsKeys.spawnBase;
				key += PrefsKeys.spawnCount;
				key += spawnID;
				
				
				// Global counter: the id is used without a level main key, so this counter is
				// separate from every per-level one.
				int nowVal = SimpleCrypt.GetInt (key, 0);
				nowVal += increaseValue;
				SimpleCrypt.SetInt (key, nowVal);
		}

		
		
		//number of times player tapped given spawn (currently spawned) on given level
		public static int getSpawnEventCount (string spawnID, int defaultValue)
		{
				// Same layout as the spawn counts with event_ in place of count_, for example
				// spawn_event_tree.
				string key = PrefsKeys.spawnBase + PrefsKeys.spawnEvent + spawnID;
				
				return SimpleCrypt.GetInt (key, defaultValue);
		}


		
		public static int getSpawnEventCount (string spawnID, int defaultValue, LevelParams level)
		{
				// Appends the level main key to the id, in the same way as getSpawnCount with a
				// level.
				spawnID += getLevelMainKey (level.type, level.number, level.partNumber);
				return getSpawnEventCount (spawnID, defaultValue);
		}

		
		
		public static void setSpawnEventCount (string spawnID, int value)
		{
				string key = PrefsKeys.spawnBase + PrefsKeys.spawnEvent + spawnID;
				
				SimpleCrypt.SetInt (key, value);
		}

		
		
		public static void setSpawnEventCount (string spawnID, int value, LevelParams level)
		{
				spawnID += getLevelMainKey (level.type, level.number, level.partNumber);
				setSpawnEventCount (spawnID, value);
		}

		
		
		
		
		public static void increaseSpawnEventCount (string spawnID, int increaseValue, LevelParams level)
		{
				spawnID += getLevelMainKey (level.type, level.number, level.partNumber);
				// The per-level event key is built inline and must stay in step with
				// setSpawnEventCount.
				string key = PrefsKeys.spawnBase + PrefsKeys.spawnEvent + spawnID;
				
				// A missing count starts at 0 before increaseValue is added.
				int nowVal = SimpleCrypt.GetInt (key, 0);
				nowVal += increaseValue;
				SimpleCrypt.SetInt (key, nowVal);
		}


		
		public static void increaseSpawnEventCount (string spawnID, int increaseValue)
		{
				string key = PrefsKeys.spawnBase + PrefsKeys.spawnEvent + spawnID;
				
				int nowVal = SimpleCrypt.GetInt (key, 0);
				nowVal += increaseValue;
				SimpleCrypt.SetInt (key, nowVal);
		}




		public static bool getDoorDisplayed (LevelParams levelFrom, LevelParams levelTo, bool defaultValue)
		{
				// Getter and setter must build the same key; each half takes its own level's type.
				string key = doorDisplayed;
				// Order matters: a door from House 1 part 0 to Garden 2 part 0 uses
				// doorDisplayed_level_House1_0level_Garden2_0, and the reverse direction uses a
				// different key.
				key += getLevelMainKey (levelFrom.type, levelFrom.number, levelFrom.partNumber);
				key += getLevelMainKey (levelTo.type, levelTo.number, levelTo.partNumber);
		
				// The default is mapped to 1 or 0 so that a missing key returns defaultValue.
				int defInt = 0;
				if (defaultValue) {
						defInt = 1;
				}
		
				if (SimpleCrypt.GetInt (key, defInt) == 1) {
						return true; 
				} else {
						return false;
				}
		}
		
		
		public static void setDoorDisplayed (LevelParams levelFrom, LevelParams levelTo, bool value)
		{
				string key = doorDisplayed;
				key += getLevelMainKey (levelFrom.type, levelFrom.number, levelFrom.partNumber);
				key += getLevelMainKey (levelTo.type, levelTo.number, levelTo.partNumber);
		
				int intVal = 0;
				if (value) {
						intVal = 1;
				}
				
				
				SimpleCrypt.SetInt (key, intVal);
		}
}
