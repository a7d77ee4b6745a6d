/*
 * Picks where the local player appears and spawns the networked character configured from
 * CharacterData. The spawn point is chosen in this order: the time-challenge point, then the door
 * point matching the level recorded in prefs as the one the player came from, then the default
 * point. InitializeCharacter instantiates the prefab through Photon and copies stats, camera
 * distance, mass, scale, materials and look-at height onto the spawned CharacterStats. Values of
 * zero or less leave the prefab's own setting. ObjectInitializer calls this once per scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCharacterInitializer : MonoBehaviour {
    
    public List<CharacterSpawnPoint> doorSpawnPoints;
    public Transform timeChallengeSpawnPoint;
    public Transform defaultSpawnPoint;

	// Use this for initialization
	void Start () {
        // Only logs the problem. A missing point is not replaced, so getSpawnPoint can still
        // return null.
        if (defaultSpawnPoint == null || timeChallengeSpawnPoint == null) {
            Debug.LogError("CharacterInitializer basic spawnpoints are unassigned");
        }
	}

    public Transform getSpawnPoint() {
        if (GameState.Instance.timeChallenge) {
            return timeChallengeSpawnPoint;
        }
        // LevelType.None means no door is recorded, so the player starts at the default point.
        LevelParams cameFromLevel = PrefsKeys.getDoorFrom();
        if (cameFromLevel.type == PrefsKeys.LevelType.None) {
            return defaultSpawnPoint;
        }
        // With no door points configured, any recorded door falls back to the default point.
        if (doorSpawnPoints == null || doorSpawnPoints.Count < 1) {
            return defaultSpawnPoint;
        }
        // Type, number and part number must all match. If several points match, the first in the
        // list wins.
        foreach (CharacterSpawnPoint sp in doorSpawnPoints) {
            if (sp.cameFromLevel.type == cameFromLevel.type) {
                if ((sp.cameFromLevel.number == cameFromLevel.number) && (sp.cameFromLevel.partNumber == cameFromLevel.partNumber)) {
                    return sp.transform;
                }
            }
        }
        return defaultSpawnPoint;
    }

	public GameObject InitializeCharacter(CharacterData playerCharacter) {
        GameObject player = null;
        Transform sp = getSpawnPoint();
        // The prefab is created for the room, owned by the local player, at the spawn point's
        // position and rotation. A null spawn point throws here.
        player = PhotonNetwork.Instantiate(playerCharacter.characterPrefab.name, sp.position, sp.rotation, 0);
        CharacterStats player_stats = player.GetComponent<CharacterStats>();
        player_stats.walkStats.data  = playerCharacter.stats;
        player_stats.attackStats.stats = playerCharacter.attackStats;
        player_stats.boostStats.stats = playerCharacter.boostStats;
        // Zero or less keeps the prefab's camera distance.
        if (playerCharacter.cameraDistance > 0) {
            player_stats.cameraDistance = playerCharacter.cameraDistance;
        }
        // Mass is applied only to a prefab that has a rigidbody.
        if (playerCharacter.mass > 0 && player.rigidbody != null) {
            player.rigidbody.mass = playerCharacter.mass;
        }
        // The scale is uniform. For example, scale 1.5 gives (1.5, 1.5, 1.5).
        player.transform.localScale = Vector3.one * playerCharacter.scale;
        if (playerCharacter.materials != null && playerCharacter.materials.Length > 0) {
            // The first material is set on its own before the whole array is assigned.
            player_stats.characterRenderer.material = playerCharacter.materials[0];
            player_stats.characterRenderer.materials = playerCharacter.materials;
        }
        // An explicit height wins. Otherwise the prefab height is scaled: for example, a prefab
        // height of 2 with scale 1.5 gives 3.
        if (playerCharacter.lookatHeight > 0) {
            player_stats.lookatHeight = playerCharacter.lookatHeight;
        } else {
            player_stats.lookatHeight *= playerCharacter.scale;
        }
        player.name = "Player";
        return player;
    }

}
