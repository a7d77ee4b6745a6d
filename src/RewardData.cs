/*
 * Serializable reward description holding its kind, gold and gem amounts with minimums, an item, a
 * level and unlock thresholds.
 */
using UnityEngine;

[System.Serializable]
public class RewardData  
{
		public enum RewardType
		{
				None,
				Money,
				Level,
				Stuff
		}

		public RewardType type;

		public bool resourcesRandom;

		public int gold;
		public int gems;
		public int minGold;
		public int minGems;
		public PrefsKeys.StuffType stuffType;
		public int stuffIndex;

		public LevelParams levelParams;

		public int pointsToUnlock;
		public int starsToUnlock;
		
}
