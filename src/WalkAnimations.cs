/*
 * Stores animation clip names, switches and timing values for a walking character, all set in the
 * inspector; the class has no behaviour of its own, so each field's effect lies with the code that
 * reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WalkAnimations : MonoBehaviour 
{
    public bool shouldAdjustAnimationsForScale = false;

    public string idle;

    public bool isIdleDivided = false;
    public bool isIdleChangedAfterRandomTime = false;
    public string idle1To2;
    public string idle2;

    public bool isIdleWithRandom = false;
    public bool isIdle2WithRandom = false;
    /// <summary>
    /// Paired minimum and maximum times for idle variation; nothing here checks that each minimum
    /// is below its maximum.
    /// </summary>
    public float idleMinTimeRange;
    public float idleMaxTimeRange;
    public float idleChangeMinTimeRange;
    public float idleChangeMaxTimeRange;

    public List<string> randomIdles1;
    public List<string> randomIdles2;


    public bool isWalkDivided = false;

    /// <summary>
    /// Each entry pairs a clip with a character speed range and base playback speed.
    /// </summary>
    public List<MovementAnimationSerialized> movementAnimations;

    public string walk;
    /// <summary>
    /// Base speeds are stored next to walk, run and climb; the clip's speed is the movement speed over them.
    /// </summary>
    public float walkBaseSpeed = 2;

    public string run;
    public float runBaseSpeed = 4;

    public string jump;

    public bool isJumpDivided = false;
    public string jumpStart;
    public string jumpFly;
    public string jumpFly2;
    public string jumpLand;
	public string doubleJump;

    public bool isClimbDivided = false;
	public string climbStart;
	public string climbMiddle;
    public string climbEnd;
	public float climbBaseSpeed = 1;


    public bool isAttackAnimRandom = false;
    public List<string> attackAnimations;
}
