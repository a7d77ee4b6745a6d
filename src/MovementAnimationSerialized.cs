using UnityEngine;

/// <summary>
/// Serializable so Unity shows and saves it inside lists on components.
/// </summary>
[System.Serializable]
public class MovementAnimationSerialized {
    public string animationName;
    public float baseAnimationSpeed = 1;
    /// <summary>
    /// Character speed range for this animation's use; nothing checks that the minimum is below the
    /// maximum.
    /// </summary>
    public float characterSpeedMinimum;
    public float characterSpeedMaximum;
}
