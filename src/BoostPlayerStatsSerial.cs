using System;
using UnityEngine;

/// <summary>
/// Boost settings: how long it lasts, how much faster and higher the cat goes, its sound and particles.
/// </summary>
[Serializable]
public class BoostPlayerStatsSerial {

	public float BOOST_DURATION = 5f;
	public float SPEED_MULTIPLIER = 1.5f;
	public float JUMP_MULTIPLIER = 1.2f;
	public AnimationSoundSerialized soundOnBoost = new AnimationSoundSerialized();
	public GameObject boostParticlesPrefab;
}
