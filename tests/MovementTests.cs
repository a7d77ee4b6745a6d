/*
 * Plays the local cat in Level_1_New from the menu and checks walking, running, jumping, ladder
 * climbing, pausing and the switches that block movement. StartLevel keeps the cat and the walking
 * controller in fields. It also stops the camera easing round, so the vertical and horizontal axes
 * move the cat along world z and x for the position checks. Distances are compared with the speeds
 * in the spawned cat's walk stats, not fixed numbers. Highest steps frame by frame while MoveState
 * reports flying, so jump tests can measure a peak and confirm the landing.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MovementTests : Harness
    {
        /// <summary>
        /// Set by StartLevel. Every test but the ladder-removal one calls it first.
        /// </summary>
        GameObject cat;
        WalkingController walking;

        // Single player from the Menu: Level_1_New with the cat spawned and standing on the floor.
        void StartLevel()
        {
            Start();
            Run("wait 3", "click SinglePlayerButton OnClick", "wait 3");
            cat = Object.FindObjectOfType<MovementController>().playerObject;
            walking = Object.FindObjectOfType<WalkingController>();
            // The camera keeps facing ahead instead of easing round behind the cat, so the axes steer along the world's.
            var camera = Object.FindObjectOfType<MoveCamera3rdPerson>();
            camera.slowComebackMovingX = camera.slowComebackStaticX = false;
        }

        /// <summary>
        /// Read through the cat each time, so it gives the stats the spawned character was handed.
        /// </summary>
        WalkingPlayerStatsSerial Stats => cat.GetComponent<CharacterStats>().walkStats.data;

        [Fact]
        public void HoldingForwardRunsALightPushWalksAndLettingGoStops()
        {
            StartLevel();
            // The sideways move comes first, and two frames let the stop settle before the start
            // point is taken.
            Run("axis HorizontalMain -1", "wait 1.25", "axis HorizontalMain 0", "frames 2"); // aside, off the boxes ahead
            Vector3 start = cat.transform.position;
            Run("axis VerticalMain 1", "wait 2");
            // Two seconds at RUN_SPEED, with a RUN_SPEED of 5, gives 10 units, allowing 0.2 short
            // for speeding up and 0.05 over.
            Assert.InRange(cat.transform.position.z - start.z, Stats.RUN_SPEED * 2 - 0.2f, Stats.RUN_SPEED * 2 + 0.05f);
            Assert.Equal(start.x, cat.transform.position.x, 2);
            Assert.True(cat.animation.IsPlaying("A_run"));

            // An axis of 0.3 walks where 1 runs. The frame lets the gait change before z is taken.
            Run("axis VerticalMain 0.3", "frames 1");
            float z = cat.transform.position.z;
            Run("wait 1");
            Assert.InRange(cat.transform.position.z - z, Stats.WALK_SPEED - 0.1f, Stats.WALK_SPEED + 0.05f);
            Assert.True(cat.animation.IsPlaying("A_walk"));

            Run("axis VerticalMain 0", "frames 2");
            z = cat.transform.position.z;
            Run("wait 1");
            // Exact equality: with the axis at 0, nothing moves the cat along z.
            Assert.Equal(z, cat.transform.position.z);
            Assert.True(cat.animation.IsPlaying("A_idle"));
        }

        [Fact]
        public void JumpLeavesTheFloorAndLandsAndADoubleJumpGoesHigherOnce()
        {
            StartLevel();
            float floor = cat.transform.position.y;
            // Five frames after the press the cat must be in the air. Highest then steps until it
            // lands back at floor height.
            Run("key Jump", "frames 5");
            Assert.True(MoveState.Instance.isFlying);
            float single = Highest();
            Assert.False(MoveState.Instance.isFlying);
            Assert.Equal(floor, cat.transform.position.y, 2);

            // Several presses about ten frames apart allow one double jump. The extra presses must
            // not lift the cat again, so its peak stays 0.6 to 1.1 above a single jump.
            Run("wait 0.5", "key Jump", "frames 10", "key Jump", "frames 10", "key Jump", "frames 5", "key Jump");
            float twice = Highest();
            Assert.InRange(twice, single + 0.6f, single + 1.1f);
            Assert.False(MoveState.Instance.isFlying);
        }

        // Steps until the cat lands and returns the highest point it reached.
        float Highest()
        {
            float top = cat.transform.position.y;
            // The 200-frame cap ends the loop if the cat never lands; the caller's isFlying check
            // then fails.
            for (int i = 0; i < 200 && MoveState.Instance.isFlying; i++)
            {
                Run("frames 1");
                top = Mathf.Max(top, cat.transform.position.y);
            }
            return top;
        }

        [Fact]
        public void WalkingIntoTheLadderAndHoldingUpClimbsItAndLeavesAtGoToPoint()
        {
            StartLevel();
            var ladder = GameObject.Find("Ladder").GetComponent<Ladder>();
            // 3.2 seconds of walking forward reaches the ladder, and the state becomes Climb.
            Run("axis VerticalMain 1", "wait 3.2");
            Assert.Equal(MoveState.moveState.Climb, MoveState.Instance.currentMoveState);
            float y = cat.transform.position.y;
            Run("wait 0.5");
            Assert.True(cat.transform.position.y > y + 0.5f);
            Run("axis VerticalMain 0", "frames 1");
            y = cat.transform.position.y;
            Run("wait 0.5");
            // With the axis released, the cat holds still on the ladder.
            Assert.Equal(y, cat.transform.position.y);

            Run("axis VerticalMain 1");
            // Climb until the state leaves Climb, capped at 300 frames.
            for (int i = 0; i < 300 && MoveState.Instance.currentMoveState == MoveState.moveState.Climb; i++) Run("frames 1");
            Run("axis VerticalMain 0", "wait 0.5");
            Assert.Equal(MoveState.moveState.Walk, MoveState.Instance.currentMoveState);
            // At the top the cat is placed at goToPoint's z, at a height between 3 and
            // goToPoint's. The ladder's collider is off at first and is back on within a second.
            Assert.Equal(ladder.goToPoint.position.z, cat.transform.position.z, 2);
            Assert.InRange(cat.transform.position.y, 3f, ladder.goToPoint.position.y);
            Assert.False(ladder.collider.enabled);
            Run("wait 1");
            Assert.True(ladder.collider.enabled);
        }

        [Fact]
        public void TheLadderIsRemovedForTheListedCharacters()
        {
            Start();
            PrefsKeys.setSelectedStuff(PrefsKeys.StuffType.Character, 1);
            // Character 1 is one for which the level has removed the ladder within two frames of
            // loading.
            Run("wait 3", "click SinglePlayerButton OnClick", "frames 2");
            Assert.Null(GameObject.Find("Ladder"));
        }

        [Fact]
        public void PauseStopsMovementAndTimeAndResumeRestoresThem()
        {
            StartLevel();
            Run("axis HorizontalMain -1", "click PauseButton OnClick");
            Assert.True(GameState.Instance.pausedGame);
            Vector3 at = cat.transform.position;
            float time = Time.time;
            // Input during pause must not move the cat, and Time.time stands still because the
            // time scale is 0.
            Run("key Jump", "wait 1");
            Assert.Equal(at, cat.transform.position);
            Assert.Equal(time, Time.time);

            Run("click ResumeButton OnClick", "wait 1");
            Assert.False(GameState.Instance.pausedGame);
            Assert.Equal(1f, Time.timeScale);
            // After resuming, the still-held left axis moves the cat over 3 units in one second.
            Assert.True(cat.transform.position.x < at.x - 3f);

            // The Pause key toggles the same pause state as the buttons, setting the time scale to
            // 0 and back to 1.
            Run("key Pause");
            Assert.True(GameState.Instance.pausedGame);
            Assert.Equal(0f, Time.timeScale);
            Run("key Pause");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void NoMovementWhenWalkingIsOffOrInACinematicAndNoSteeringMidAirWithoutControl()
        {
            StartLevel();
            Vector3 at = cat.transform.position;
            // With CanWalk off, the forward axis moves the cat not at all.
            MoveState.Instance.CanWalk = false;
            Run("axis VerticalMain 1", "wait 0.5", "axis VerticalMain 0", "frames 1");
            Assert.Equal(at, cat.transform.position);

            MoveState.Instance.CanWalk = true;
            // A cinematic blocks both walking and jumping.
            GameState.Instance.cinematicAcive = true;
            Run("axis VerticalMain 1", "key Jump", "wait 0.5", "axis VerticalMain 0", "frames 1");
            Assert.Equal(at, cat.transform.position);
            Assert.False(MoveState.Instance.isFlying);

            GameState.Instance.cinematicAcive = false;
            // With mid-air control off, forward input after takeoff leaves z where it was.
            walking.controlWhenMidAir = false;
            Run("key Jump", "frames 5", "axis VerticalMain 1", "wait 0.5");
            Assert.True(MoveState.Instance.isFlying);
            Assert.Equal(at.z, cat.transform.position.z, 2);
        }
    }
}
