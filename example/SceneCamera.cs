using System.Globalization;
using UnityEngine;

namespace Example
{
    // The camera rig, the touch input (EasyTouch object, joystick) and a wall to test the camera against.
    public static partial class Scenes
    {
        public const int WallLayer = 10;

        static partial void RegisterCamera()
        {
            // A finger put down at x y (screen pixels, origin bottom-left), dragged by dx dy over 10 frames' worth of moves and lifted.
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
                GameObject cam = GameObject.Find("3rdPersonCamera");
                if (cam == null) return null;
                Vector3 e = cam.transform.eulerAngles;
                return string.Format(CultureInfo.InvariantCulture, "camera=yaw {0:0.0} pitch {1:0.0} at {2:0.00}", e.y, e.x, cam.transform.position);
            });
        }

        static partial void LevelCamera()
        {
            new GameObject("EasyTouch").AddComponent<EasyTouch>();

            var joystick = new GameObject("Joystick");
            var stick = joystick.AddComponent<EasyJoystick>();
            joystick.AddComponent<JoyStickScale>();
            joystick.AddComponent<JoyStickAlphaTween>();
            joystick.AddComponent<ManualControl>().Joystick = stick;

            var wall = new GameObject("CameraWall") { layer = WallLayer };
            wall.transform.position = new Vector3(0f, 1f, -6f);
            wall.AddComponent<BoxCollider>().size = new Vector3(8f, 4f, 0.4f);
        }
    }
}
