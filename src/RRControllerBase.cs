/*
 * Subclasses implement the abstract key, availability and Update members and call the protected
 * On… helpers, which invoke the matching delegate field only when a listener is bound, so an
 * adapter with nothing bound raises nothing. Activity comes in two kinds: HasActivity asks the
 * subclass about its keys and axes right now, while HadActivity returns a flag that only
 * SetActivityState changes. Navigation passes through OnNavigationChange, which drops quick
 * repeats of the same direction.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of the input adapters RRInput polls. Each adapter reports its keys and axes and raises the
/// events below through the On… methods; RRInput binds its listeners to these event fields.
/// </summary>
public abstract class RRControllerBase
{
	public delegate void RRControllerEvent();

	public delegate void RRControllerBoolEvent(bool b);

	public delegate void RRControllerNavEvent(RRInput.eInputNavigation nav);

	/// <summary>
	/// A repeat of the same navigation within this many seconds is dropped, unless the adapter
	/// resets the navigation timer in between.
	/// </summary>
	private const float NAVIGATION_REPEAT_DELAY = 0.15f;

	public RRControllerEvent onStart;
	public RRControllerEvent onSelect;
	public RRControllerEvent onOk;
	public RRControllerEvent onCancel;
	public RRControllerEvent onActive;
	public RRControllerEvent onInactive;
	public RRControllerEvent onDeviceMenu;
	public RRControllerEvent onDeviceBack;
	public RRControllerNavEvent onNavigation;
	public RRControllerBoolEvent onFocusChange;

	private bool m_hadActivity;

	/// <summary>
	/// Starts at Qty, the same value ResetNavigationTimer sets, so any navigation of another value
	/// passes the repeat check.
	/// </summary>
	private RRInput.eInputNavigation m_lastNavigation = RRInput.eInputNavigation.Qty;

	/// <summary>
	/// Uses Time.realtimeSinceStartup, so Time.timeScale has no effect on the repeat delay, and
	/// navigation still works while the game is paused.
	/// </summary>
	private float m_lastNavigationTime;

	public abstract string Name();

	public abstract bool IsAvailable();

	public abstract bool IsUIDependant();

	public abstract eControllerType Type();

	public abstract bool GetKey(RRInput.eKey nKey);

	public virtual bool GetKeyDown(RRInput.eKey nKey)
	{
		return false;
	}

	public abstract bool GetKeyUp(RRInput.eKey nKey);

	public virtual float GetAxis(RRInput.eAxis nAxis)
	{
		return 0f;
	}

	public abstract bool HasKeyActivity();

	public virtual bool HasAxisActivity()
	{
		return false;
	}

	/// <summary>
	/// Axes count only for subclasses that override HasAxisActivity, because the base version
	/// returns false.
	/// </summary>
	public virtual bool HasActivity()
	{
		return HasKeyActivity() || HasAxisActivity();
	}

	public bool HadActivity()
	{
		return m_hadActivity;
	}

	public void SetActivityState(bool state)
	{
		m_hadActivity = state;
	}

	public abstract void Update();

	protected void ResetNavigationTimer()
	{
		m_lastNavigation = RRInput.eInputNavigation.Qty;
	}

	protected void OnNavigationChange(RRInput.eInputNavigation nav)
	{
		// Example: Up at 1.00 s passes, and Up at 1.10 s is dropped (0.10 < 0.15). The time is not
		// refreshed on a drop, so Up at 1.16 s passes. A different direction passes at once.
		if (nav == m_lastNavigation && Time.realtimeSinceStartup - m_lastNavigationTime < NAVIGATION_REPEAT_DELAY)
		{
			return;
		}
		m_lastNavigation = nav;
		m_lastNavigationTime = Time.realtimeSinceStartup;
		if (onNavigation != null)
		{
			onNavigation(nav);
		}
	}

	protected void OnStart()
	{
		if (onStart != null)
		{
			onStart();
		}
	}

	protected void OnSelect()
	{
		if (onSelect != null)
		{
			onSelect();
		}
	}

	protected void OnOk()
	{
		if (onOk != null)
		{
			onOk();
		}
	}

	protected void OnCancel()
	{
		if (onCancel != null)
		{
			onCancel();
		}
	}

	protected void OnActive()
	{
		if (onActive != null)
		{
			onActive();
		}
	}

	protected void OnInactive()
	{
		if (onInactive != null)
		{
			onInactive();
		}
	}

	protected void OnDeviceMenu()
	{
		if (onDeviceMenu != null)
		{
			onDeviceMenu();
		}
	}

	protected void OnDeviceBack()
	{
		if (onDeviceBack != null)
		{
			onDeviceBack();
		}
	}

	protected void OnFocusChange(bool focus)
	{
		if (onFocusChange != null)
		{
			onFocusChange(focus);
		}
	}
}
