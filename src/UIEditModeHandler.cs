using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the race HUD's driving controls (the children of UIControls): on the side the hand
/// layout chooses, at the opacity chosen, and, in edit mode, where the player drags them.
/// </summary>
public class UIEditModeHandler : MonoBehaviour
{
	public static UIEditModeHandler INSTANCE = null;

	/// <summary>
	/// The controls' depth while they are placed, in front of the pause menu.
	/// </summary>
	private const float FRONT_Z = -5f;

	public bool uiEditState = false;

	private Transform m_controls = null;
	private Dictionary<Transform, Vector3> m_defaults = null;
	private Transform m_dragged = null;

	void Awake()
	{
		INSTANCE = this;
	}

	void Start()
	{
		InitializeUI();
	}

	/// <summary>
	/// Takes the controls' places in the view as their defaults, once, then applies the layout
	/// and opacity settings.
	/// </summary>
	public void InitializeUI()
	{
		if (m_defaults == null)
		{
			m_controls = GameUtil.FindChildByName(gameObject, "UIControls").transform;
			m_defaults = new Dictionary<Transform, Vector3>();
			foreach (Transform control in m_controls)
			{
				m_defaults[control] = control.localPosition;
			}
			ResetToDefaultHandPosition();
		}
		SetOpacity(GAME_SETTINGS.HUDOpcacity);
	}

	/// <summary>
	/// From 0.2 at the lowest opacity to 1 at the highest.
	/// </summary>
	public void SetOpacity(eOpacitySettings opacity)
	{
		Color color = new Color(1f, 1f, 1f, 0.2f + 0.2f * (int)opacity);
		foreach (SpriteRoot sprite in m_controls.GetComponentsInChildren<SpriteRoot>(true))
		{
			sprite.SetColor(color);
		}
	}

	public void ChangeHandPosition()
	{
		ResetToDefaultHandPosition();
	}

	/// <summary>
	/// The default places of the hand layout chosen: the left-hand layout mirrors the right one.
	/// </summary>
	public void ResetToDefaultHandPosition()
	{
		float side = GAME_SETTINGS.HUDLayout == eHUDLayout.layout_left ? -1f : 1f;
		foreach (KeyValuePair<Transform, Vector3> control in m_defaults)
		{
			control.Key.localPosition = new Vector3(control.Value.x * side, control.Value.y, control.Value.z);
		}
	}

	public void SetFrontUI()
	{
		m_controls.localPosition = new Vector3(m_controls.localPosition.x, m_controls.localPosition.y, FRONT_Z);
	}

	public void SetBackUI()
	{
		m_controls.localPosition = new Vector3(m_controls.localPosition.x, m_controls.localPosition.y, 0f);
	}

	/// <summary>
	/// In edit mode the control under the finger follows it, with all its parts.
	/// </summary>
	void Update()
	{
		if (!uiEditState || Input.touchCount == 0)
		{
			m_dragged = null;
			return;
		}
		Vector2 touch = Input.touches[0].position;
		if (m_dragged == null)
		{
			foreach (SpriteRoot sprite in m_controls.GetComponentsInChildren<SpriteRoot>())
			{
				if (GameUtil.CreateRectAroundUIShape(sprite.GetCenterPoint(), sprite.width, sprite.height).Contains(touch))
				{
					m_dragged = sprite.transform;
					while (m_dragged.parent != m_controls)
					{
						m_dragged = m_dragged.parent;
					}
					break;
				}
			}
		}
		if (m_dragged != null)
		{
			m_dragged.position = new Vector3(touch.x, touch.y, m_dragged.position.z);
		}
	}
}
