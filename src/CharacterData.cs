using System;
using UnityEngine;

/// <summary>
/// One playable character of MainCharacters: its prefab and the stats MainCharacterInitializer copies onto it.
/// </summary>
[Serializable]
public class CharacterData {

	public string displayName;
	public GameObject characterPrefab;
	public WalkingPlayerStatsSerial stats;
	public AttackPlayerStatsSerial attackStats;
	public BoostPlayerStatsSerial boostStats;
	public float cameraDistance;
	public float mass;
	public float scale = 1f;
	public Material[] materials;
	public float lookatHeight;
	public StuffParams prefsParams;
}
