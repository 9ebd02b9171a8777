/*
 * Gathers the platform game controllers behind one input API and tracks whether the player is
 * using touch or a controller. Awake registers the instance and the controllers. Each Update ticks
 * the controllers, reports a controller's first activity to activity listeners and makes it
 * current, and switches back to touch mode on any touch. Queries such as GetKey and GetAxis ask
 * the controllers in list order and take the first hit. The Bind and Unbind methods add handlers
 * either to this object's own delegates or to every registered controller's event.
 */
using UnityEngine;
using System.Collections.Generic;

public class RRInput : MonoBehaviour
{
    /// <summary>
    /// These are generic slots. Qty equals the number of real values, 10, and is not a slot itself.
    /// </summary>
    public enum eAxis
    {
        Axis0,
        Axis1,
        Axis2,
        Axis3,
        Axis4,
        Axis5,
        Axis6,
        Axis7,
        Axis8,
        Axis9,
        Qty
    }

    /// <summary>
    /// Action0 to Action13 make 14 keys, and Qty equals 14.
    /// </summary>
    public enum eKey
    {
        Action0,
        Action1,
        Action2,
        Action3,
        Action4,
        Action5,
        Action6,
        Action7,
        Action8,
        Action9,
        Action10,
        Action11,
        Action12,
        Action13,
        Qty
    }

    public enum eInputNavigation
    {
        Up,
        Down,
        Left,
        Right,
        Qty
    }

    /// <summary>
    /// Qty is 2, matching the length of arInputModeHasUI.
    /// </summary>
    public enum eInputMode
    {
        Touchscreen,
        Devices,
        Qty,
    }

    /// <summary>
    /// Indexed by eInputMode: Touchscreen shows on-screen UI and Devices does not.
    /// </summary>
    public static bool[] arInputModeHasUI = new bool[] { true, false };

    private RRControllerBase.RRControllerEvent onUpdate;
    private RRControllerBase.RRControllerBoolEvent onActivity;
    private RRControllerBase.RRControllerEvent onTouch;

    /// <summary>
    /// Stays set once quitting begins, so Instance does not log its warning during shutdown after
    /// the instance is gone.
    /// </summary>
    private static bool m_appIsQuitting = false;
    private static RRInput INSTANCE = null;
    /// <summary>
    /// Returns null, with a warning, until Awake has run on the component that RRCore.Create adds.
    /// </summary>
    public static RRInput Instance
    {
        get
        {
            if (INSTANCE == null && !m_appIsQuitting)
            {
                Debug.LogWarning("INSTANCE NULL - Forgot to init RRCore?");
            }
            return INSTANCE;
        }
    }

    private List<RRControllerBase> m_arControllers = new List<RRControllerBase>();
    private RRControllerBase m_curController;
    /// <summary>
    /// Input starts in Touchscreen mode.
    /// </summary>
    private eInputMode m_nInputMode = eInputMode.Touchscreen;

	public RRControllerBase CurrentController { get { return m_curController; } }
	public eInputMode InputMode { get { return m_nInputMode; } }

    void OnApplicationQuit()
    {
        m_appIsQuitting = true;
    }

	/// <summary>
	/// These two controllers are the only entries the list ever gets, so name lookups and every
	/// per-controller Bind call see just these.
	/// </summary>
	void Awake()
	{
        INSTANCE = this;
        m_arControllers.Add(new RRControllerMogaAndroid());
        m_arControllers.Add(new RRControllerXperia());
	}

	/// <summary>
	/// Order matters here. Update listeners run first, and each controller is ticked before its
	/// activity is read.
	/// </summary>
	void Update()
    {
        if (onUpdate != null)
        {
            onUpdate();
        }
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.Update();
        }

        // This block, including the switch to Devices mode and the change of current controller,
        // runs only while an activity listener is bound.
        if (onActivity != null)
        {
            foreach (RRControllerBase rrController in m_arControllers)
            {
                // Each controller is reported once. SetActivityState(true) marks it, and later
                // frames skip it until a touch clears all marks. HadActivity is read before
                // marking, so listeners receive false.
                if (rrController.HasActivity() && !rrController.HadActivity())
                {
                    onActivity(rrController.HadActivity());
                    rrController.SetActivityState(true);
                    m_curController = rrController;
                    m_nInputMode = eInputMode.Devices;
                }
            }
        }

        if (HasAnyTouch())
        {
            // Touch switches the mode to Touchscreen; a controller's first activity switches it
            // back to Devices.
            m_nInputMode = eInputMode.Touchscreen;
        }

        if (onTouch != null)
        {
            // A left mouse press or any touch notifies touch listeners and clears every
            // controller's activity mark, so the next controller input is reported as new again.
            if (Input.GetMouseButtonDown(0) || HasAnyTouch())
            {
                onTouch();
                ResetEverHadActivity();
            }
        }
    }

    /// <summary>
    /// Reads only Input.touchCount; the secondary touch pad read by GetStick is separate.
    /// </summary>
    public static bool HasAnyTouch()
    {
        return Input.touchCount > 0;
    }

    /// <summary>
    /// Needs both a past activity mark on some controller and at least one available controller,
    /// and these may be two different controllers.
    /// </summary>
    public static bool AnyActiveController()
    {
        if (INSTANCE != null)
        {
            if (!INSTANCE.AnyControllerHadActivity())
            {
                return false;
            }
            foreach (RRControllerBase rrController in INSTANCE.m_arControllers)
            {
                if (rrController.IsAvailable())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True only when the current controller is of the given type and reports itself available.
    /// </summary>
    public static bool IsActive(eControllerType type)
    {
        if (INSTANCE != null && INSTANCE.m_curController != null && INSTANCE.m_curController.Type() == type && INSTANCE.m_curController.IsAvailable())
        {
            return true;
        }
        return false;
    }

    public static Vector2 LeftStick
    {
        get
        {
            return GetStick(0.0f, 0.0f);
        }
    }

    public static Vector2 RightStick
    {
        get
        {
            // The right stick is a square at the right end of the secondary touch pad, with sides
            // equal to the pad height. With a width of 900 and a height of 300, it starts at x
            // 600.
            return GetStick(AndroidInput.secondaryTouchWidth - AndroidInput.secondaryTouchHeight, 0.0f);
        }
    }
    /// <summary>
    /// Uses the first secondary touch whose x lies in the square starting at zeroX, scaling both
    /// axes by the pad height to -1..1 and flipping y. With a height of 300 and zeroX 0, a touch at
    /// (75, 75) gives x = 75/300*2-1 = -0.5 and y = -(75/300*2-1) = 0.5. Returns zero when the pad
    /// is off or no touch falls in the square.
    /// </summary>
    private static Vector2 GetStick(float zeroX, float zeroY)
    {
        if (AndroidInput.secondaryTouchEnabled)
        {
            for (int i = 0; i < AndroidInput.touchCountSecondary; ++i)
            {
                Vector2 touchPos = AndroidInput.GetSecondaryTouch(i).position;
                if (touchPos.x >= zeroX && touchPos.x <= zeroX+AndroidInput.secondaryTouchHeight)
                {
                    return new Vector2(
                        ((touchPos.x - zeroX) / AndroidInput.secondaryTouchHeight) * 2.0f - 1.0f,
                        (((touchPos.y - zeroY) / AndroidInput.secondaryTouchHeight) * 2.0f - 1.0f) * -1.0f
                    );
                }
            }
        }
        return Vector2.zero;
    }

    void ResetEverHadActivity()
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.SetActivityState(false);
        }
    }

    /// <summary>
    /// True while any controller keeps the activity mark set in Update. A touch clears all marks.
    /// </summary>
    public bool AnyControllerHadActivity()
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.HadActivity())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True in Touchscreen mode, where on-screen UI is shown.
    /// </summary>
    public bool IsTouchDependant()
    {
        return arInputModeHasUI[(int)m_nInputMode];
    }

    /// <summary>
    /// Same test as AnyActiveController, but on this instance instead of the static one.
    /// </summary>
    public bool IsInputAvailable()
    {
        if (!AnyControllerHadActivity())
        {
            return false;
        }
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.IsAvailable())
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Asks whether any controller has activity right now, regardless of activity marks.
	/// </summary>
	public bool AnyKey()
	{
		foreach(RRControllerBase rrController in m_arControllers)
		{
			if(rrController.HasActivity())
			{
				return true;
			}
		}
		return false;
	}
    public bool GetKey(eKey nKey)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.GetKey(nKey))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetKeyUp(eKey nKey)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.GetKeyUp(nKey))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first nonzero value in list order, so when two controllers move an axis the
    /// earlier one wins. Returns 0 when none does.
    /// </summary>
    public float GetAxis(eAxis nAxis)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (Mathf.Abs(rrController.GetAxis(nAxis)) > 0)
            {
                return rrController.GetAxis(nAxis);
            }
        }
        return 0;
    }

    /// <summary>
    /// Matches by each controller's Name(). When no name matches, an error is logged and the
    /// current controller is kept.
    /// </summary>
    public void SetController(string name)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.Name().Equals(name))
            {
                m_curController = rrController;
                return;
            }
        }
		Debug.LogError("Controller [" + name + "] not found!");
    }
    /// <summary>
    /// Uses the enum name as the controller name, so a controller is found by type only when its
    /// Name() equals its eControllerType name.
    /// </summary>
    public void SetController(eControllerType type)
    {
        SetController(type.ToString());
    }

    /// <summary>
    /// Picks the first available controller of a different type. If there is none, the current
    /// controller stays.
    /// </summary>
    public void SetAnotherController(eControllerType type)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.Type() != type && rrController.IsAvailable())
            {
                m_curController = rrController;
                return;
            }
        }
    }

    public RRControllerBase GetController(eControllerType type)
    {
        return GetController(type.ToString());
    }

    /// <summary>
    /// Returns null when no controller has that name; the keyboard scripts check for this before
    /// use.
    /// </summary>
    public RRControllerBase GetController(string name)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            if (rrController.Name().Equals(name))
            {
                return rrController;
            }
        }
        return null;
    }

    public void BindListenToActivity(RRControllerBase.RRControllerBoolEvent controllerEvent)
    {
        onActivity += controllerEvent;
    }
    public void UnbindListenToActivity(RRControllerBase.RRControllerBoolEvent controllerEvent)
    {
        onActivity -= controllerEvent;
    }
    
    public void BindListenToTouch(RRControllerBase.RRControllerEvent controllerEvent)
    {
        onTouch += controllerEvent;
    }
    public void UnbindListenToTouch(RRControllerBase.RRControllerEvent controllerEvent)
    {
        onTouch -= controllerEvent;
    }

    /// <summary>
    /// Update handlers run at the start of every frame, before the controllers are ticked.
    /// </summary>
    public void BindUpdateEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        onUpdate += controllerEvent;
    }
    public void UnbindUpdateEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        onUpdate -= controllerEvent;
    }


    /// <summary>
    /// Each controller raises its own event, so one handler bound here can run once for each
    /// controller that fires.
    /// </summary>
    public void BindStartEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onStart += controllerEvent;
        }
    }
    public void UnbindStartEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onStart -= controllerEvent;
        }
    }


    public void BindSelectEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onSelect += controllerEvent;
        }
    }
    public void UnbindSelectEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onSelect -= controllerEvent;
        }
    }


    public void BindNavigateEvent(RRControllerBase.RRControllerNavEvent controllerNavEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onNavigation += controllerNavEvent;
        }
    }
    public void UnbindNavigateEvent(RRControllerBase.RRControllerNavEvent controllerNavEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onNavigation -= controllerNavEvent;
        }
    }


    public void BindOkEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onOk += controllerEvent;
        }
    }
    public void UnbindOkEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onOk -= controllerEvent;
        }
    }


    public void BindCancelEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onCancel += controllerEvent;
        }
    }
    public void UnbindCancelEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onCancel -= controllerEvent;
        }
    }


    public void BindActiveEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onActive += controllerEvent;
        }
    }
    public void UnbindActiveEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onActive -= controllerEvent;
        }
    }


    public void BindInactiveEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onInactive += controllerEvent;
        }
    }
    public void UnbindInactiveEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onInactive -= controllerEvent;
        }
    }


    public void BindDeviceMenuEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onDeviceMenu += controllerEvent;
        }
    }
    public void UnbindDeviceMenuEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onDeviceMenu -= controllerEvent;
        }
    }


    public void BindDeviceBackEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onDeviceBack += controllerEvent;
        }
    }
    public void UnbindDeviceBackEvent(RRControllerBase.RRControllerEvent controllerEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onDeviceBack -= controllerEvent;
        }
    }


    /// <summary>
    /// As with the other per-controller bindings, unbinding must pass an equal delegate to remove
    /// it from every controller.
    /// </summary>
    public void BindFocusEvent(RRControllerBase.RRControllerBoolEvent controllerFocusEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onFocusChange += controllerFocusEvent;
        }
    }
    public void UnbindFocusEvent(RRControllerBase.RRControllerBoolEvent controllerFocusEvent)
    {
        foreach (RRControllerBase rrController in m_arControllers)
        {
            rrController.onFocusChange -= controllerFocusEvent;
        }
    }
}
