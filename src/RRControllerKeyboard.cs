/*
 * Maps the game's abstract keys to desktop keyboard keys and turns raw key presses into menu
 * events. GetKey and GetKeyUp look up m_arKeyCodeMap and query Unity's Input. Update runs each
 * frame and fires start, ok, cancel and navigation callbacks from fixed keys. BindAction can
 * rebind any entry.
 */
using System;
using UnityEngine;

public class RRControllerKeyboard : RRControllerBase
{
	private bool m_onlyNavWithArrows;

	/// <summary>
	/// Indexed by (int)RRInput.eKey. KeyCode.None marks an unbound key, and the query methods
	/// return false for it without calling Input.
	/// </summary>
	private KeyCode[] m_arKeyCodeMap = new KeyCode[(int)RRInput.eKey.Qty];

	public RRControllerKeyboard()
	{
		for (int i = 0; i < m_arKeyCodeMap.Length; i++)
		{
			m_arKeyCodeMap[i] = KeyCode.None;
		}
		// Only indices 0-3, 8, 9 and 13 get a default binding; every other entry stays None until
		// BindAction sets it.
		m_arKeyCodeMap[ 0] = KeyCode.W;
		m_arKeyCodeMap[ 1] = KeyCode.Space;
		m_arKeyCodeMap[ 2] = KeyCode.S;
		m_arKeyCodeMap[ 3] = KeyCode.C;
		m_arKeyCodeMap[ 8] = KeyCode.UpArrow;
		m_arKeyCodeMap[ 9] = KeyCode.DownArrow;
		m_arKeyCodeMap[13] = KeyCode.Escape;
	}

	public bool OnlyNavWithArrows
	{
		set
		{
			m_onlyNavWithArrows = value;
		}
	}

	public override string Name()
	{
		return Type().ToString();
	}

	public override bool IsAvailable()
	{
		return true;
	}

	public override bool IsUIDependant()
	{
		return false;
	}

	public override eControllerType Type()
	{
		return eControllerType.Keyboard;
	}

	public override bool GetKey(RRInput.eKey nKey)
	{
		if (m_arKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKey(m_arKeyCodeMap[(int)nKey]);
	}

	public override bool GetKeyUp(RRInput.eKey nKey)
	{
		if (m_arKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKeyUp(m_arKeyCodeMap[(int)nKey]);
	}

	public override bool HasKeyActivity()
	{
		// Counts only arrow and WASD presses and ignores OnlyNavWithArrows, so WASD still
		// registers as activity when it no longer navigates.
		return (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S));
	}

	public override bool HasAxisActivity()
	{
		return false;
	}

	public override void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			OnStart();
		}
		// Return wins over Backspace in the same frame because of the else-if, while Escape is
		// checked on its own.
		if (Input.GetKeyUp(KeyCode.Return))
		{
			OnOk();
		}
		else if (Input.GetKeyUp(KeyCode.Backspace))
		{
			OnCancel();
		}
		// Left beats Right and Up beats Down when both are pressed in one frame, but a horizontal
		// and a vertical event can both fire.
		if (Input.GetKeyDown(KeyCode.LeftArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.A)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Left);
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.D)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Right);
		}
		if (Input.GetKeyDown(KeyCode.UpArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.W)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Up);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.S)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Down);
		}
		ResetNavigationTimer();
	}

	/// <summary>
	/// Overwrites the current binding, and passing KeyCode.None unbinds the key.
	/// </summary>
	public void BindAction(RRInput.eKey rrKey, KeyCode nKey)
	{
		m_arKeyCodeMap[(int)rrKey] = nKey;
	}
}
