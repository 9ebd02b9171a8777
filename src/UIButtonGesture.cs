using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button that cycles through a list of states: a tap or NextItem moves to the next one (the last
/// leads back to the first), shows its text on the label and calls methodTocall on scriptTocall
/// with the new index. SetHover and SetNormal show or drop the pad focus.
/// </summary>
public class UIButtonGesture : MonoBehaviour
{
	public MonoBehaviour scriptTocall;
	public string methodTocall = string.Empty;

	protected List<string> m_states = new List<string>();
	protected int m_currentIndex = 0;

	public int CurrentIndex { get { return m_currentIndex; } }

	protected virtual void Awake()
	{
		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = "OnTap";
		}
	}

	/// <summary>
	/// A state already in the list is not added again.
	/// </summary>
	public void AddState(string stateText)
	{
		if (!m_states.Contains(stateText))
		{
			m_states.Add(stateText);
		}
	}

	public void SetCurrentIndex(int index)
	{
		m_currentIndex = index;
		ShowState();
	}

	public void SetToggleState(int index)
	{
		SetCurrentIndex(index);
	}

	public void NextItem()
	{
		if (m_states.Count == 0)
		{
			return;
		}
		SetCurrentIndex((m_currentIndex + 1) % m_states.Count);
		if (scriptTocall != null && methodTocall != string.Empty)
		{
			scriptTocall.SendMessage(methodTocall, m_currentIndex, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetHover()
	{
		SetControlState(UIButton.CONTROL_STATE.OVER);
	}

	public void SetNormal()
	{
		SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	protected virtual void OnTap()
	{
		NextItem();
	}

	private void SetControlState(UIButton.CONTROL_STATE state)
	{
		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			button.SetControlState(state);
		}
	}

	private void ShowState()
	{
		SpriteText[] labels = GetComponentsInChildren<SpriteText>(true);
		if (labels.Length > 0 && m_currentIndex >= 0 && m_currentIndex < m_states.Count)
		{
			labels[0].Text = m_states[m_currentIndex];
		}
	}
}
