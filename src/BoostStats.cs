using UnityEngine;

/// <summary>
/// Holds the boost stats of a character, like AttackStats holds its attack stats.
/// </summary>
public class BoostStats : MonoBehaviour {

	public BoostPlayerStatsSerial stats;
}
