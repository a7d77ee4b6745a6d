using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of the Levels list: which level, its scene, star thresholds, rewards and saved state.
/// </summary>
[Serializable]
public class LevelData {

	public LevelParams levelParams;
	public string sceneName;
	public bool unlockedByDefault;
	public int pointsOneStar;
	public int pointsTwoStar;
	public int pointsThreeStar;
	public List<RewardData> rewards = new List<RewardData>();
	public LevelPrefs levelPrefs = new LevelPrefs();
}
