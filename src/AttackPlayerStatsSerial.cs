/*
 * A plain serializable record, stored per character through CharacterData.attackStats; the field
 * initialisers are the defaults a new entry starts with.
 */
using System;

/// <summary>
/// Attack settings read by AttackController.
/// </summary>
[Serializable]
public class AttackPlayerStatsSerial {

	public AttackStats.AttackType type = AttackStats.AttackType.Hand;
	public float timeBetweenAttacks = 0.5f;
	public float attackSphereRadius = 0.3f;
	public float range = 1f;
	public float force = 500f;
	public bool playAttackSound;
	public AnimationSoundSerialized soundOnAttack;
	public float minTimeBetweenSounds = 0.5f;
	public float attackSoundDelay;
}
