using System;

/// <summary>
/// Speeds of a character (units per second) and whether it may climb ladders.
/// </summary>
[Serializable]
public class WalkingPlayerStatsSerial {

	public float WALK_SPEED = 2f;
	public float RUN_SPEED = 5f;
	public float JUMP_SPEED = 5f;
	public bool canClimb = true;
}
