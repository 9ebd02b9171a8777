using UnityEngine;

/// <summary>
/// The throttle bar of the race HUD, shown when the throttle controls are chosen, in the chosen
/// style.
/// </summary>
public class ThrottleController : MonoBehaviour
{
	public static ThrottleController INSTANCE = null;

	void Awake()
	{
		INSTANCE = this;
	}

	void Start()
	{
		InitThrottleBar();
	}

	public void InitThrottleBar()
	{
		GameObject bar = GameUtil.FindChildByName(gameObject, "UIThrottleBar");
		bar.SetActive(GAME_SETTINGS.ControlType == eControlType.throttle);
		GameUtil.FindChildByName(bar, "STYLE_A").SetActive(GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_a);
		GameUtil.FindChildByName(bar, "STYLE_B").SetActive(GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_b);
	}
}
