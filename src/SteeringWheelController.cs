using UnityEngine;

/// <summary>
/// The on-screen steering wheel of the race HUD, shown when the virtual wheel steers.
/// </summary>
public class SteeringWheelController : MonoBehaviour
{
	public static SteeringWheelController INSTANCE = null;

	void Awake()
	{
		INSTANCE = this;
	}

	void Start()
	{
		InitSteering();
	}

	public void InitSteering()
	{
		GameUtil.FindChildByName(gameObject, "UISteeringWheel").SetActive(GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel);
	}
}
