/*
 * Tests of the player camera, touch input and joysticks, run through the Harness base class. Level
 * tests call StartLevel, which loads the Menu at a chosen screen size and starts single player.
 * They then drive the game with scripted Run commands such as swipe, stick, touchtap, wait and
 * frames, and read back the third-person camera's yaw and its distance from CameraPivot. Component
 * tests instead call Setup, build a small scene inside Host.Build and advance it with Host.Step or
 * Host.Advance. This checks one script, such as CamSmoothFollow, CameraWallCollision or
 * EasyJoystick, on its own. Objects are looked up by name at each use, so the helpers see the
 * scene as it is at that moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CameraTests : Harness
    {
        /// <summary>
        /// The local player's NetworkPlayer, set by StartLevel; tests that only call Setup leave it
        /// unset.
        /// </summary>
        NetworkPlayer cat;
        Transform Cam => GameObject.Find("3rdPersonCamera").transform;
        /// <summary>
        /// Euler angles come back in the range 0 to 360. A turn to the right from a start of 0
        /// therefore reads as a small positive yaw, and a return behind the cat reads near 0.
        /// </summary>
        float Yaw => Cam.eulerAngles.y;
        /// <summary>
        /// The straight-line distance from the camera to the pivot it orbits. The tests compare it
        /// with CharacterStats.cameraDistance and with the limits for a camera pulled in by a wall.
        /// </summary>
        float Distance => Vector3.Distance(Cam.position, GameObject.Find("CameraPivot").transform.position);

        // Single player from the Menu, past the intro that hides the camera and the joystick.
        void StartLevel(int width = 1280, int height = 720, float dpi = 320f)
        {
            Setup();
            // The size is set after Setup and before the Menu loads, so the level is loaded with
            // the requested size and dpi already in place.
            Screen.SetSize(width, height, dpi);
            Host.LoadFirstScene("Menu");
            Run("click SinglePlayerButton OnClick", "wait 3");
            cat = NetworkPlayer.MyInstance;
        }

        [Fact]
        public void SwipeTurnsTheCameraAroundTheCatAndItEasesBackBehindIt()
        {
            StartLevel();
            var stats = cat.GetComponent<CharacterStats>();
            // The third argument is the number of decimal places compared. The camera must
            // therefore sit at the configured distance to three places before any input.
            Assert.Equal(stats.cameraDistance, Distance, 3);
            Assert.Equal(stats.lookatHeight, GameObject.Find("CameraLookPoint").transform.localPosition.y);
            Run("swipe 300 0");
            // At the default 1280x720 and 320 dpi, a 300-pixel horizontal swipe is expected to
            // turn the camera by 40 to 80 degrees while keeping its distance.
            Assert.InRange(Yaw, 40f, 80f);
            Assert.Equal(stats.cameraDistance, Distance, 2);
            Run("wait 4");
            // Four seconds without input must bring the yaw back to within 2 degrees of 0.
            Assert.InRange(Yaw, 0f, 2f);
        }

        [Fact]
        public void StickWalksTheCatAlongTheCameraFacingAndReleasingItStops()
        {
            StartLevel();
            Run("swipe 300 0", "stick 0 1", "frames 5");
            // The camera's forward is flattened onto the ground plane, so its pitch does not count
            // when compared with the cat's run.
            Vector3 facing = Vector3.Scale(Cam.forward, new Vector3(1f, 0f, 1f)).normalized;
            // After the swipe has turned the camera, pushing the stick up must move the cat within
            // 5 degrees of where the camera looks, not along the cat's old heading.
            Assert.True(Vector3.Angle(facing, cat.rigidbody.velocity) < 5f);
            Assert.True(cat.rigidbody.velocity.magnitude > 3f);
            Run("stick 0 0", "frames 2");
            // The position is taken two frames after release, so movement still under way in those
            // frames is not counted. The next half second must add no movement to two decimal
            // places.
            Vector3 at = cat.transform.position;
            Run("wait 0.5");
            Assert.False(MoveState.Instance.IsMoving);
            Assert.Equal(0f, Vector3.Distance(at, cat.transform.position), 2);
        }

        [Fact]
        public void TapJumpsAndADoubleTapInTheAirJumpsAgain()
        {
            StartLevel();
            float jump = cat.GetComponent<CharacterStats>().walkStats.data.JUMP_SPEED;
            // A double tap while on the ground must not leave the cat flying.
            Run("doubletap 900 500");
            Assert.False(MoveState.Instance.isFlying);
            Run("touchtap 900 500", "frames 10");
            Assert.True(MoveState.Instance.isFlying);
            // Ten frames after a single-tap jump, gravity has already cut the upward speed to more
            // than 1 below the jump speed.
            Assert.True(cat.rigidbody.velocity.y < jump - 1f);
            Run("doubletap 900 500");
            // A double tap in the air restores the full jump speed, compared to whole units.
            Assert.Equal(jump, cat.rigidbody.velocity.y, 0);
        }

        [Fact]
        public void TouchesInReservedAreasNeitherTurnTheCameraNorJump()
        {
            StartLevel();
            Run("touch 1100 150 300 0", "wait 8"); // lifted before its place is reserved
            // The eight-second wait lets that turn ease back, so the yaw starts near 0 for the
            // checks below.
            var easyTouch = Object.FindObjectOfType<EasyTouch>();
            // The first rect covers x 1000 to 1280 and y 0 to 200, the second the same strip up to
            // y 100, and the third x 0 to 200 and y 0 to 100. The swipe from (500, 100) further
            // down lies outside all three.
            easyTouch.reservedAreas.Add(new Rect(1000f, 0f, 280f, 200f));
            easyTouch.reservedGuiAreas.Add(new Rect(1000f, 0f, 280f, 100f));
            easyTouch.reservedVirtualAreas.Add(new Rect(0f, 0f, 200f, 100f));
            // None of these five touches may turn the camera or start a jump.
            Run("touch 100 100 300 0", "touchtap 100 380", "touch 1100 150 300 0", "touch 1100 650 300 0", "touch 100 650 300 0");
            // The yaw, rounded to one decimal, must still be 0.
            Assert.Equal(0f, Yaw, 1);
            Assert.False(MoveState.Instance.isFlying);
            Run("touch 500 100 300 0");
            Assert.True(Yaw > 40f);
        }

        [Fact]
        public void AWallBehindTheCatBringsTheCameraIn()
        {
            StartLevel();
            // At this spot in the level a wall blocks the camera's usual place behind the cat. Two
            // frames later the camera must have come in to between 0.6 and 1.2.
            cat.transform.position = new Vector3(-3f, 0.25f, -4.6f);
            Run("frames 2");
            Assert.InRange(Distance, 0.6f, 1.2f);
            // Walking away from the wall for a second and stopping lets the camera go back out to
            // a distance of 4.
            Run("stick 0 1", "wait 1", "stick 0 0", "frames 2");
            Assert.Equal(4f, Distance, 2);
        }

        [Fact]
        public void SwipesTurnByInchesOfScreenAndPitchStaysWithinItsLimits()
        {
            // Each call reloads the level, so every reading is one swipe from a fresh camera at
            // yaw 0.
            float Turn(int width, int height, float dpi)
            {
                StartLevel(width, height, dpi);
                Run("swipe 300 0");
                return Yaw;
            }
            float phone = Turn(1280, 720, 320f);
            // Doubling the resolution at the same dpi must halve the turn. Doubling the dpi as
            // well must bring the turn back to the phone's value.
            Assert.Equal(phone / 2f, Turn(2560, 1440, 320f), 2);
            Assert.Equal(phone, Turn(2560, 1440, 640f), 2);

            Transform pivot = GameObject.Find("CameraPivot").transform;
            // Swipes far beyond the limits clamp the pitch. Down stops at 45 degrees and up stops
            // at 350, which is -10 in the 0 to 360 range of euler angles.
            Run("swipe 0 -3000");
            Assert.Equal(45f, pivot.eulerAngles.x, 2);
            Run("swipe 0 3000");
            Assert.Equal(350f, pivot.eulerAngles.x, 2);
        }

        [Fact]
        public void CameraSwitchesToFirstPersonAndToTheCinematicCameraAndBack()
        {
            StartLevel();
            var cameras = GameObject.Find("CameraRig").GetComponent<CameraController>();
            // Lists the cameras that are enabled and whose AudioListener is also enabled. A single
            // name in the result means exactly one camera passes both checks.
            string On() => string.Join(",", Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.GetComponent<AudioListener>().enabled).Select(c => c.name));
            // As the following assertions show, false selects the first-person camera and true the
            // third-person one.
            cameras.toggleActiveCamera(false);
            Assert.Equal("1stPersonCamera", On());
            Assert.Equal(Quaternion.identity, cameras.getCameraRotation());
            Transform first = GameObject.Find("1stPersonCamera").transform;
            cameras.toggleCinematic(true, true);
            Assert.Equal("CinematicCamera", On());
            // The cinematic camera takes the first-person camera's position.
            Assert.Equal(first.position, GameObject.Find("CinematicCamera").transform.position);
            cameras.toggleCinematic(false, true);
            Assert.Equal("1stPersonCamera", On());
            cameras.toggleActiveCamera(true);
            Assert.Equal("3rdPersonCamera", On());
            // Back in third person, the reported rotation is the third-person camera's own.
            Assert.Equal(Cam.rotation, cameras.getCameraRotation());

            // A rig without a third-person or cinematic camera.
            cameras.camera3Person = null;
            cameras.cameraCinematic = null;
            // With both references null, switching cameras, swiping and entering cinematic mode
            // must not log a NullReferenceException.
            cameras.toggleActiveCamera(true);
            Run("swipe 300 0");
            cameras.toggleCinematic(true, true);
            Assert.False(Logged("NullReferenceException"));
        }

        static GameObject Wall(Vector3 at)
        {
            // Layer 10 matches the 1 << 10 masks the wall tests use. The box is 4 by 4 and 0.2
            // thick along z, so it stands across the z axis.
            var wall = new GameObject("Wall") { layer = 10 };
            wall.transform.position = at;
            wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
            return wall;
        }

        [Fact]
        public void AntiWallBringsTheFollowCameraInFrontOfAWallAndEasesItBack()
        {
            Setup();
            CamSmoothFollow follow = null;
            GameObject wall = null;
            Host.Build(() =>
            {
                var player = new GameObject("Player").transform;
                player.position = new Vector3(0f, 0f, 10f);
                follow = new GameObject("Camera").AddComponent<CamSmoothFollow>();
                follow.target = player;
                var antiWall = follow.gameObject.AddComponent<CameraAntiWall>();
                antiWall.playerTransform = player;
                antiWall.mask = 1 << 10;
                antiWall.camera_height = 1f;
                // The player stands at z 10 and the wall at z 8. At the follow distance of 3 seen
                // later, the camera would sit at z 7 behind the wall. It is instead held just in
                // front of the wall's face near z 8.1, about 1.9 from the player.
                wall = Wall(new Vector3(0f, 0f, 8f));
            });
            Host.Advance(2f);
            Assert.InRange(follow.distance, 1.85f, 1.95f);
            Assert.InRange(follow.transform.position.z, 8.05f, 8.15f);
            // The camera stays at the anti-wall's camera_height of 1.
            Assert.Equal(1f, follow.transform.position.y, 2);

            wall.SetActive(false);
            follow.target.position = new Vector3(0f, 0f, 11f); // grows back once the player is away from the wall's hit point
            Host.Advance(2f);
            // With the wall gone, the distance eases back to 3, which puts the camera at 11 - 3 =
            // 8.
            Assert.Equal(3f, follow.distance, 2);
            Assert.Equal(8f, follow.transform.position.z, 2);
        }

        [Fact]
        public void WallCollisionMovesAndTiltsTheCameraInWhileAWallIsRightBehindTheTarget()
        {
            Setup();
            Transform cam = null, target = null;
            GameObject wall = null;
            Host.Build(() =>
            {
                target = new GameObject("Target").transform;
                target.position = new Vector3(0f, 0f, 10f);
                cam = new GameObject("Camera").transform;
                // From (0, 1, 7) the camera looks down at the target at (0, 0, 10), at a distance
                // of √10 ≈ 3.16 and a pitch of about 18.4 degrees. The wall at z 9.3 stands 0.7
                // from the target toward the camera.
                cam.position = new Vector3(0f, 1f, 7f);
                cam.LookAt(target);
                var collision = cam.gameObject.AddComponent<CameraWallCollision>();
                collision.Target = target;
                collision.mask = 1 << 10;
                wall = Wall(new Vector3(0f, 0f, 9.3f));
            });
            float startDistance = Vector3.Distance(cam.position, target.position), startPitch = cam.eulerAngles.x;
            Host.Advance(3f);
            // The camera must be pulled in to between 1/1.9 and 1/1.8 of its start distance,
            // roughly 1.66 to 1.76, and tilted at least 10 degrees further down.
            Assert.InRange(Vector3.Distance(cam.position, target.position), startDistance / 1.9f, startDistance / 1.8f);
            Assert.True(cam.eulerAngles.x > startPitch + 10f);

            wall.SetActive(false);
            Host.Advance(3f);
            // Three seconds after the wall is disabled, distance and pitch must be back at their
            // start values within small margins.
            Assert.InRange(Vector3.Distance(cam.position, target.position), startDistance - 0.01f, startDistance + 0.03f);
            Assert.InRange(cam.eulerAngles.x, startPitch - 0.3f, startPitch + 0.01f);
        }

        [Fact]
        public void LookAtCameraTurnsItsObjectAwayFromTheThirdPersonCamera()
        {
            Setup();
            Transform sign = null, cam = null;
            Host.Build(() =>
            {
                cam = new GameObject("3rdPersonCamera").transform;
                sign = new GameObject("Sign").transform;
                sign.position = new Vector3(3f, 0f, 4f);
                sign.gameObject.AddComponent<LookAtCamera>();
            });
            // The first step runs with the camera at the origin. The camera then moves to (3, 0,
            // 8), 4 straight ahead of the sign along z. After one more step the sign must face -z,
            // away from the camera.
            Host.Step();
            cam.position = new Vector3(3f, 0f, 8f);
            Host.Step();
            Assert.Equal(0f, Vector3.Distance(Vector3.back, sign.forward), 3);
        }

        [Fact]
        public void JoystickSizeFollowsTheScreenDiagonalInInches()
        {
            Setup();
            // Each call sets the screen size, builds a new joystick with a JoyStickScale, and
            // steps once so the scale is applied.
            EasyJoystick Stick(int width, int height, float dpi)
            {
                Screen.SetSize(width, height, dpi);
                EasyJoystick stick = null;
                Host.Build(() =>
                {
                    stick = new GameObject("Joystick").AddComponent<EasyJoystick>();
                    var scale = stick.gameObject.AddComponent<JoyStickScale>();
                    scale.TabletOffset = new Vector2(1f, 2f);
                    scale.SmallPhoneOffset = new Vector2(3f, 4f);
                });
                Host.Step();
                return stick;
            }
            // 2048x1536 at 264 dpi has a diagonal of 2560 / 264 ≈ 9.7 inches. 1280x720 at 320 dpi
            // gives about 1469 / 320 ≈ 4.6 inches, and 1920x1080 at 400 dpi about 2203 / 400 ≈ 5.5
            // inches. Each screen gets its own zone radius, touch size and offset below.
            EasyJoystick tablet = Stick(2048, 1536, 264f), small = Stick(1280, 720, 320f), phone = Stick(1920, 1080, 400f);
            Assert.Equal((100f, 90f, new Vector2(1f, 2f)), (tablet.ZoneRadius, tablet.TouchSize, tablet.JoystickPositionOffset));
            Assert.Equal((140f, 115f, new Vector2(3f, 4f)), (small.ZoneRadius, small.TouchSize, small.JoystickPositionOffset));
            Assert.Equal((100f, 30f, Vector2.zero), (phone.ZoneRadius, phone.TouchSize, phone.JoystickPositionOffset));
        }

        [Fact]
        public void JoystickFadesOutAndInWhileTheGameIsPaused()
        {
            Setup();
            EasyJoystick stick = null;
            JoyStickAlphaTween tween = null;
            Host.Build(() =>
            {
                stick = new GameObject("Joystick").AddComponent<EasyJoystick>();
                tween = stick.gameObject.AddComponent<JoyStickAlphaTween>();
                tween.fadeDuration = 0.5f;
            });
            // The fades below are expected to progress even though time is stopped.
            Time.timeScale = 0f;
            tween.fade(true);
            Host.Advance(1f);
            Assert.True(stick.enabled);
            Assert.Equal(1f, stick.areaColor.a);

            tween.fade(false);
            Host.Step();
            Assert.True(stick.enabled);
            // One step into fade(false) the touch alpha is 0. After the 0.5-second fadeDuration
            // the area is nearly opaque.
            Assert.Equal(0f, stick.touchColor.a);
            Host.Advance(0.5f);
            Assert.True(stick.areaColor.a > 0.9f);

            tween.fade(true);
            Host.Advance(0.26f);
            // Halfway through the 0.5-second fade the area alpha is near 0.5. The joystick is
            // switched off only once the fade has run out.
            Assert.InRange(stick.areaColor.a, 0.45f, 0.55f);
            Assert.True(stick.enabled);
            Host.Advance(0.26f);
            Assert.False(stick.enabled);
        }

        [Fact]
        public void KeyboardDrivesTheJoystickOnlyInTheWindowsPlayer()
        {
            foreach (string platform in new[] { "WindowsPlayer", "Android" })
            {
                // Settings are written before Setup, so each platform runs against its own fresh
                // setup.
                Settings["GAME_PLATFORM"] = platform;
                Setup();
                EasyJoystick stick = null;
                Host.Build(() =>
                {
                    stick = new GameObject("Joystick").AddComponent<EasyJoystick>();
                    stick.gameObject.AddComponent<ManualControl>().Joystick = stick;
                });
                Host.SetAxis("Horizontal", 0.5f);
                Host.SetAxis("Vertical", -1f);
                Host.Step();
                bool windows = platform == "WindowsPlayer";
                // On Windows the axes (0.5, -1) reach the stick normalized, about (0.447, -0.894),
                // and the on-screen stick is hidden. On Android the axes are ignored and the stick
                // stays visible.
                Assert.Equal(windows ? new Vector2(0.5f, -1f).normalized : Vector2.zero, stick.JoystickValue);
                Assert.Equal(!windows, stick.visible);
            }
        }

        [Fact]
        public void OldCatControllerWalksRunsJumpsAndIdlesFromTheJoystick()
        {
            Setup();
            EasyJoystick stick = null;
            Animation anim = null;
            Rigidbody body = null;
            CatController cat = null;
            Host.Build(() =>
            {
                var go = new GameObject("Cat");
                body = go.AddComponent<Rigidbody>();
                // Gravity is off, so only the controller changes the body's velocity.
                body.useGravity = false;
                anim = go.AddComponent<Animation>();
                foreach (string clip in new[] { "A_walk", "A_run", "A_idle", "A_jump_idle" })
                    anim.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.Loop }, clip);
                stick = new GameObject("Joystick").AddComponent<EasyJoystick>();
                stick.receiverGameObject = go;
                cat = go.AddComponent<CatController>();
                cat.joyStick = stick;
                cat.jumpVelocity = 4f;
            });
            // Stick values set the animation speed: 0.4 forward walks at 0.9, 0.7 backward walks
            // at 1.0, and full forward runs at 1.15.
            stick.SetValue(new Vector2(0f, 0.4f));
            Host.Step();
            Assert.True(anim.IsPlaying("A_walk"));
            Assert.Equal(0.9f, anim["A_walk"].speed, 3);
            stick.SetValue(new Vector2(0f, -0.7f));
            Host.Step();
            Assert.Equal(1f, anim["A_walk"].speed, 3);
            stick.SetValue(new Vector2(0f, 1f));
            Host.Step();
            Assert.True(anim.IsPlaying("A_run"));
            Assert.Equal(1.15f, anim["A_run"].speed, 3);

            stick.SetValue(Vector2.zero);
            // After the stick has been released for 1.2 seconds, the cat falls back to idle.
            Host.Advance(1.2f);
            Assert.True(anim.IsPlaying("A_idle"));

            // jump sets the vertical speed to jumpVelocity at once. The jump pose then holds
            // through both stick input and release.
            cat.jump();
            Assert.Equal(4f, body.velocity.y);
            Assert.True(anim.IsPlaying("A_jump_idle"));
            stick.SetValue(new Vector2(0f, 0.4f));
            Host.Step();
            Assert.True(anim.IsPlaying("A_jump_idle"));
            stick.SetValue(Vector2.zero);
            Host.Advance(0.4f);
            Assert.True(anim.IsPlaying("A_jump_idle"));
        }
    }
}
