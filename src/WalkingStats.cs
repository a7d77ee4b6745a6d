using UnityEngine;

/// <summary>
/// Holds the walking stats of a character, like AttackStats holds its attack stats.
/// </summary>
public class WalkingStats : MonoBehaviour {

	public WalkingPlayerStatsSerial data;
}
