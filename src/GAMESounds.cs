/*
 * Shared names of sound groups and clips, plus the capping id passed to every capped effect call
 * in these files.
 */
using UnityEngine;

public static class GAMESounds {

	public static string partialCombo = "ascending_cut";
	public static string completedCombo = "ascending";

	public static string footstepsFloorGroup = "FootstepsFloor";
	public static string footstepsGroundGroup = "FootstepsGround";
	public static string footstepsGrassGroup = "FootstepsGrass";

    /// <summary>
    /// Passed to PlayCappedSFX as the cap identifier, so all these effects share one cap.
    /// </summary>
    public static string CAPPED_ID = "gameSounds";

	public static string goldSound = "gold_sound";
	public static string gemSound = "collectible_2";
}
