using UnityEngine;

/// <summary>
/// The gas and brake pedals of the race HUD, shown when the pedal controls are chosen.
/// </summary>
public class PedalController : MonoBehaviour
{
	public static PedalController INSTANCE = null;

	void Awake()
	{
		INSTANCE = this;
	}

	void Start()
	{
		InitPedal();
	}

	public void InitPedal()
	{
		GameUtil.FindChildByName(gameObject, "UIPedals").SetActive(GAME_SETTINGS.ControlType == eControlType.pedal);
	}
}
