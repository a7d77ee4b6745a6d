/*
 * Filters EasyTouch gestures before handing them to TouchBindings: touch starts, swipe starts and
 * taps that land in a reserved screen area are dropped. Each accepted touch or swipe start is
 * stored, and later move and end events are forwarded only when a stored gesture has the same
 * start position, so a drag that began in a reserved area stays ignored to its end. End events
 * remove the stored entry. Which events are heard is fixed by the enable flags when the component
 * is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInputReceiver : MonoBehaviour {
    EasyTouch easyTouch = null;
    List<Gesture> gestures = null;

    public bool swipeWithFirstFingerOnly = false;
    public TouchBindings touchBindings; //set it in inspector
    public bool swipeEnabled = false;

    public bool checkReservedAreas = true;
    public bool simpleTouchEnabled = true;
    public bool singleTapEnabled = true;
    public bool doubleTapEnabled = true;
	public bool isSwipeAroundJoystickLimited = true;//hide swipeArea around detected area defined below
	public float horizontalSwipeLimit = 0.36f; //in screen percents
	public float verticalSwipeLimit = 0.54f; //in screen percents

	/// <summary>
	/// Pixel size of the bottom-left exclusion corner, computed once in Awake, so later screen
	/// resizes or percentage changes are not picked up.
	/// </summary>
	float horizontalLimitPixels;
	float verticalLimitPixels;
    
    void OnEnable(){ SubscribeEvents(); }
    void OnDisable(){ UnsubscribeEvents(); }
    void OnDestroy(){ UnsubscribeEvents(); }

    /// <summary>
    /// Reads the flags again rather than tracking what was added, so each flag must keep its
    /// OnEnable value for the matching handlers to be removed. Removing a handler that is not
    /// attached does nothing, so running this from both OnDisable and OnDestroy is harmless.
    /// </summary>
    void UnsubscribeEvents()
    {
        if (swipeEnabled)
        {
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        }

        if (simpleTouchEnabled)
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }

        if (singleTapEnabled)
            EasyTouch.On_SimpleTap -= On_SimpleTap;

        if (doubleTapEnabled)
            EasyTouch.On_DoubleTap -= On_DoubleTap;
    }

    void SubscribeEvents()
    {
        if (swipeEnabled)
        {
            EasyTouch.On_SwipeStart += On_SwipeStart;
            EasyTouch.On_Swipe += On_Swipe;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
        }

        if (simpleTouchEnabled)
        {
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchDown += On_TouchDown;
            EasyTouch.On_TouchUp += On_TouchUp;
        }

        if (singleTapEnabled)
            EasyTouch.On_SimpleTap += On_SimpleTap;

        if (doubleTapEnabled)
            EasyTouch.On_DoubleTap += On_DoubleTap;
    }

	void Awake()
	{
		// At 1920 by 1080 with the defaults, the corner is 0.36 × 1920 = 691.2 pixels wide and
		// 0.54 × 1080 = 583.2 pixels tall.
		verticalLimitPixels = Screen.height * verticalSwipeLimit;
		horizontalLimitPixels = Screen.width * horizontalSwipeLimit;

		// Needs a scene object named EasyTouch with an EasyTouch component at Awake; its reserved
		// area lists are read on every check.
		easyTouch = GameObject.Find("EasyTouch").GetComponent<EasyTouch>();
        gestures = new List<Gesture>();
	}

	void Update()
	{
		
	}

    void On_TouchStart(Gesture gesture)
    {
        if ((!checkReservedAreas) || (!IsTouchReservedArea(gesture.position)))
        {
            gestures.Add(gesture);
            touchBindings.touchDown(gesture);
        }
    }

    void On_TouchDown(Gesture gesture)
    {
        // Matching is by start position, not by finger, so two stored touches that began at the
        // same point cannot be told apart.
        if (ifGestureExists(gesture))
        {
            touchBindings.touchStay(gesture);
        }
    }

    void On_TouchUp(Gesture gesture)
    {
        if (ifGestureExists(gesture))
        {
            touchBindings.touchUp(gesture);
            // The first entry with this start position goes, as ifGestureExists matches, since the
            // instances differ from call to call.
            gestures.Remove(gestures.Find(g => g.startPosition == gesture.startPosition));
        }
    }

    void On_SimpleTap(Gesture gesture)
    {
        if ((!checkReservedAreas) || (!IsTouchReservedArea(gesture.position)))
        {
            touchBindings.singleTap(gesture);
        }
    }

    void On_DoubleTap(Gesture gesture)
    {
        if ((!checkReservedAreas) || (!IsTouchReservedArea(gesture.position)))
        {
            touchBindings.doubleTap(gesture);
        }
    }

    void On_SwipeStart(Gesture gesture)
    {
        // With swipeWithFirstFingerOnly set, swipes by any finger but the first are dropped before
        // the area check.
        if ((!swipeWithFirstFingerOnly) || (gesture.fingerIndex == 0))
        {
            if ((!checkReservedAreas) || (!IsTouchReservedArea(gesture.position)))
            {
                gestures.Add(gesture);
                touchBindings.swipeDown(gesture);
            }
        }
    }

    void On_Swipe(Gesture gesture)
    {
        if (ifGestureExists(gesture))
        {
            touchBindings.swipeStay(gesture);
        }
    }

    void On_SwipeEnd(Gesture gesture)
    {
        if (ifGestureExists(gesture))
        {
            touchBindings.swipeUp(gesture);
            gestures.Remove(gestures.Find(g => g.startPosition == gesture.startPosition));
        }
    }

    /// <summary>
    /// Joystick events go straight to TouchBindings with no area check.
    /// </summary>
    void On_JoystickMoveStart(MovingJoystick move)
    {
        touchBindings.joystickMoveStart(move);
    }

    void On_JoystickMove(MovingJoystick move)
    {
        touchBindings.joystickMoveStay(move);
    }

    void On_JoystickMoveEnd(MovingJoystick move)
    {
        touchBindings.joystickMoveEnd(move);
    }

    bool ifGestureExists(Gesture gesture)
    {
        if (gestures == null) return false;
        if (gestures.Count < 1) return false;

        foreach (Gesture gestureInList in gestures)
        {
            if (gestureInList.startPosition == gesture.startPosition)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tests four kinds of area in turn and stops at the first hit: EasyTouch's reservedAreas as
    /// given, the bottom-left corner rectangle, reservedGuiAreas and reservedVirtualAreas; counter
    /// is reset before each list.
    /// </summary>
    public bool IsTouchReservedArea(Vector2 touchPosition)
    {
        bool touchInArea = false;
        int counter = 0;
        Rect rect = new Rect(0, 0, 0, 0);

        // LINES
        while ((!touchInArea) && (counter < easyTouch.reservedAreas.Count))
        {
            touchInArea = easyTouch.reservedAreas[counter].Contains(touchPosition);
            counter++;
        }

        counter = 0;

        // GUI
        if ((!touchInArea) && (isSwipeAroundJoystickLimited))
        {
            // Anchored at the screen's bottom-left, where touch positions are measured from.
            rect = new Rect(0, 0, horizontalLimitPixels, verticalLimitPixels);
            touchInArea = rect.Contains(touchPosition);
        }

        while ((!touchInArea) && (counter < easyTouch.reservedGuiAreas.Count))
        {
            // GUI rectangles measure y from the top, so y is flipped: on a 1080-pixel screen, a
            // GUI rect at y 0 with height 100 becomes y 980, the top strip in touch coordinates.
            rect = new Rect(easyTouch.reservedGuiAreas[counter].x,
                            Screen.height - easyTouch.reservedGuiAreas[counter].y - easyTouch.reservedGuiAreas[counter].height,
                            easyTouch.reservedGuiAreas[counter].width,
                            easyTouch.reservedGuiAreas[counter].height);

            touchInArea = rect.Contains(touchPosition);
            counter++;
        }

        counter = 0;
        
        // VIRTUAL
        while ((!touchInArea) && (counter < easyTouch.reservedVirtualAreas.Count))
        {
            // Virtual-screen rects are first scaled to real pixels by VirtualScreen, then flipped
            // the same way as GUI rects.
            rect = VirtualScreen.GetRealRect(easyTouch.reservedVirtualAreas[counter]);

            rect = new Rect(rect.x,
                            Screen.height - rect.y - rect.height,
                            rect.width,
                            rect.height);

            touchInArea = rect.Contains(touchPosition);
            counter++;
        }
        return touchInArea;
    }
}
