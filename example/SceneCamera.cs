using System.Globalization;
using UnityEngine;

namespace Example
{
    // The camera rig, the touch input (EasyTouch object, joystick) and a wall to test the camera against.
    public static partial class Scenes
    {
        public const int CameraWallLayer = 10;

        static partial void RegisterCamera()
        {
            // A finger put down at x y (screen pixels, origin bottom-left), dragged by dx dy in 10 moves and lifted; swipe starts it
            // on the game screen, outside the joystick corner.
            Program.Commands["touch"] = a => { EasyTouch.SimulateSwipe(new Vector2(Program.F(a[1]), Program.F(a[2])), a.Length > 4 ? new Vector2(Program.F(a[3]), Program.F(a[4])) : Vector2.zero, 10); Host.Step(); };
            Program.Commands["swipe"] = a => { EasyTouch.SimulateSwipe(new Vector2(Screen.width * 0.6f, Screen.height * 0.6f), new Vector2(Program.F(a[1]), Program.F(a[2])), 10); Host.Step(); };
            Program.Commands["touchtap"] = a => { EasyTouch.SimulateTap(new Vector2(Program.F(a[1]), Program.F(a[2]))); Host.Step(); };
            Program.Commands["doubletap"] = a => { EasyTouch.SimulateDoubleTap(new Vector2(Program.F(a[1]), Program.F(a[2]))); Host.Step(); };
            Program.Commands["stick"] = a =>
            {
                var stick = Object.FindObjectOfType<EasyJoystick>();
                if (stick == null) System.Console.WriteLine("no joystick");
                else stick.SetValue(new Vector2(Program.F(a[1]), Program.F(a[2])));
            };
            Program.StatusParts.Add(() =>
            {
                GameObject cam = GameObject.Find("3rdPersonCamera"), pivot = GameObject.Find("CameraPivot");
                if (cam == null || pivot == null) return null;
                Vector3 e = cam.transform.eulerAngles;
                return string.Format(CultureInfo.InvariantCulture, "cam=yaw {0:0.0} pitch {1:0.0} distance {2:0.00}", e.y, e.x,
                    Vector3.Distance(cam.transform.position, pivot.transform.position));
            });
        }

        static partial void LevelCamera()
        {
            new GameObject("EasyTouch").AddComponent<EasyTouch>();

            // The joystick sends its move events to its own object, where the touch receiver hands them and the
            // gestures outside the reserved areas to the touch bindings.
            var joystick = new GameObject("Joystick");
            var stick = joystick.AddComponent<EasyJoystick>();
            joystick.AddComponent<JoyStickScale>();
            joystick.AddComponent<JoyStickAlphaTween>();
            joystick.AddComponent<ManualControl>().Joystick = stick;
            var bindings = joystick.AddComponent<TouchBindings>();
            bindings.inputController = Object.FindObjectOfType<InputController>();
            joystick.AddComponent<TouchInputReceiver>().touchBindings = bindings;

            // The rig: the follow point goes to the cat, the pivot under it is turned by MoveCamera3rdPerson and the
            // camera looks at the look point from constantDistance behind it.
            var rig = new GameObject("CameraRig");
            var follow = new GameObject("CameraFollowPoint").AddComponent<FollowPoint>();
            follow.transform.parent = rig.transform;
            var look = new GameObject("CameraLookPoint").transform;
            look.parent = follow.transform;
            var pivot = new GameObject("CameraPivot").transform;
            pivot.parent = follow.transform;
            pivot.localRotation = Quaternion.Euler(15f, 0f, 0f);
            var third = CameraObject("3rdPersonCamera", pivot, true).AddComponent<MoveCamera3rdPerson>();
            third.camTransform = third.transform;
            third.lookAtPoint = look;
            third.followingCameraPoint = follow;
            third.rotateAroundTransform = follow.transform;
            third.mask = 1 << CameraWallLayer;
            third.minimumY = -10f;
            third.maximumY = 45f;
            third.shouldSmoothRotation = true;
            third.slowComebackStaticX = true;
            third.slowComebackMovingX = false;
            var first = CameraObject("1stPersonCamera", look, false).AddComponent<MoveCamera1stPerson>();
            first.camTransform = first.transform;
            first.enabled = false;
            var controller = rig.AddComponent<CameraController>();
            controller.camera3Person = third;
            controller.camera1Person = first;
            controller.cameraCinematic = CameraObject("CinematicCamera", rig.transform, false).AddComponent<MoveCameraCinematic>();
            var move = Object.FindObjectOfType<MovementController>();
            if (move != null) move.camController = controller;

            var wall = new GameObject("CameraWall") { layer = CameraWallLayer };
            wall.transform.position = new Vector3(0f, 1f, -6f);
            wall.AddComponent<BoxCollider>().size = new Vector3(8f, 4f, 0.4f);
        }

        static GameObject CameraObject(string name, Transform parent, bool on)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.AddComponent<Camera>().enabled = on;
            go.AddComponent<AudioListener>().enabled = on;
            return go;
        }
    }
}
