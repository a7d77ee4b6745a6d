/*
 * Tags a spawn transform with the level the player arrives from.
 */
using UnityEngine;

public class CharacterSpawnPoint : MonoBehaviour {
    public LevelParams cameFromLevel;
}
