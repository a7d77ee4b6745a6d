// Stand-in for EasyTouch 3 and EasyJoystick: touch gestures raised by the host as EasyTouch's static events, a joystick driven by a value.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    /// <summary>
    /// The simulated gestures never set fingerIndex, so it is always 0 here; EasyTouch puts the
    /// index of the finger that made the gesture in it.
    /// </summary>
    public int fingerIndex;
    public Vector2 position, startPosition, deltaPosition;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;

    /// <summary>
    /// The Simulate methods raise their events whatever these areas hold; EasyTouch raises no
    /// gestures for touches inside a reserved area.
    /// </summary>
    public List<Rect> reservedAreas = new List<Rect>();
    public List<Rect> reservedGuiAreas = new List<Rect>();
    public List<Rect> reservedVirtualAreas = new List<Rect>();

    // Every event gets its own Gesture (screen pixels, origin bottom-left), as EasyTouch hands out copies.
    static Gesture G(Vector2 start, Vector2 pos, Vector2 delta) => new Gesture { startPosition = start, position = pos, deltaPosition = delta };

    // Gestures come only from an enabled EasyTouch in the loaded scene.
    static bool Live() { var et = FindObjectOfType<EasyTouch>(); return et != null && et.isActiveAndEnabled; }

    static void Tap(Vector2 pos)
    {
        On_TouchStart?.Invoke(G(pos, pos, Vector2.zero));
        On_TouchUp?.Invoke(G(pos, pos, Vector2.zero));
    }

    public static void SimulateTap(Vector2 pos)
    {
        if (!Live()) return;
        Tap(pos);
        On_SimpleTap?.Invoke(G(pos, pos, Vector2.zero));
    }

    public static void SimulateDoubleTap(Vector2 pos)
    {
        if (!Live()) return;
        Tap(pos);
        Tap(pos);
        On_DoubleTap?.Invoke(G(pos, pos, Vector2.zero));
    }

    // Finger down at start, moved by delta in equal steps (each step a held-touch frame), then lifted.
    public static void SimulateSwipe(Vector2 start, Vector2 delta, int steps)
    {
        if (!Live()) return;
        if (steps < 1) steps = 1;
        Vector2 step = delta / steps, pos = start;
        On_TouchStart?.Invoke(G(start, start, Vector2.zero));
        for (int i = 0; i < steps; i++)
        {
            pos += step;
            On_TouchDown?.Invoke(G(start, pos, step));
            if (i == 0) On_SwipeStart?.Invoke(G(start, pos, step));
            On_Swipe?.Invoke(G(start, pos, step));
        }
        On_SwipeEnd?.Invoke(G(start, pos, step));
        On_TouchUp?.Invoke(G(start, pos, step));
    }

    internal static void HostReset()
    {
        On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; On_SimpleTap = null;
        On_DoubleTap = null; On_SwipeStart = null; On_Swipe = null; On_SwipeEnd = null;
    }
}

public class MovingJoystick
{
    public EasyJoystick joystick;
    public Vector2 joystickValue;
}

public class EasyJoystick : MonoBehaviour
{
    public bool visible = true;
    public Vector2 speed = Vector2.one;
    public Color areaColor = Color.white;
    public Color touchColor = Color.white;
    public GameObject receiverGameObject;
    public float ZoneRadius { get; set; } = 100f;
    public float TouchSize { get; set; } = 30f;
    public Vector2 JoystickPositionOffset { get; set; }
    Vector2 axis;
    bool moving;

    // The stick axis (-1..1, clamped to the unit circle) times speed.
    public Vector2 JoystickValue => new Vector2(axis.x * speed.x, axis.y * speed.y);

    public void On_Manual(Vector2 movement) => SetValue(movement);

    public void SetValue(Vector2 v) { axis = v.sqrMagnitude > 1f ? v.normalized : v; }

    // While the stick is off centre every frame sends On_JoystickMove (after On_JoystickMoveStart); back to zero sends On_JoystickMoveEnd.
    void Update()
    {
        if (axis != Vector2.zero)
        {
            if (!moving) { moving = true; Send("On_JoystickMoveStart"); }
            Send("On_JoystickMove");
        }
        else if (moving) { moving = false; Send("On_JoystickMoveEnd"); }
    }

    void Send(string message)
    {
        GameObject receiver = receiverGameObject != null ? receiverGameObject : gameObject;
        receiver.SendMessage(message, new MovingJoystick { joystick = this, joystickValue = JoystickValue }, SendMessageOptions.DontRequireReceiver);
    }
}

public class VirtualScreen : MonoBehaviour
{
    public static float width = 1024f, height = 768f;

    public static Rect GetRealRect(Rect rect)
    {
        float sx = Screen.width / width, sy = Screen.height / height;
        return new Rect(rect.x * sx, rect.y * sy, rect.width * sx, rect.height * sy);
    }
}
