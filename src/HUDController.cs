using UnityEngine;

/// <summary>
/// The race's HUD: it loads the HUD view, shows the driving controls the settings choose, and
/// pauses the race (the pause menu opens) on the pad's start key, the device's back key or the
/// HUD's pause button, remembering the frame it paused on.
/// </summary>
public class HUDController : UIBase
{
	private static HUDController INSTANCE = null;

	private int m_pausedFrame = -1;

	public static HUDController GetInstance()
	{
		return INSTANCE;
	}

	public override void Awake()
	{
		INSTANCE = this;
		prefabName = "INGAMEHUD";
	}

	public override void Initialize()
	{
		base.Initialize();
		prefabGO.transform.parent = transform;
		UIButton pauseButton = prefabGO.transform.FindChild("UIControls/UIPauseBtn").GetComponent<UIButton>();
		pauseButton.scriptWithMethodToInvoke = this;
		pauseButton.methodToInvoke = "Pause";
	}

	protected override void OnEnableImpl()
	{
		RRInput.Instance.BindStartEvent(Pause);
		RRInput.Instance.BindDeviceBackEvent(Pause);
	}

	protected override void OnDisableImpl()
	{
		RRInput.Instance.UnbindStartEvent(Pause);
		RRInput.Instance.UnbindDeviceBackEvent(Pause);
	}

	/// <summary>
	/// Only a running race pauses.
	/// </summary>
	private void Pause()
	{
		GameController game = GameController.GetInstance();
		if (game == null || game.GameCurrentState != GameState.GameRunning)
		{
			return;
		}
		game.Pause();
		m_pausedFrame = Time.frameCount;
		PauseMenuController.INSTANCE.SetVisible(true);
		PauseMenuController.INSTANCE.OnPause();
	}

	public int PausedFrameCount()
	{
		return m_pausedFrame;
	}

	/// <summary>
	/// The driving controls follow the settings: throttle bar or pedals, steering wheel or not;
	/// the hand brake's touch area follows its button.
	/// </summary>
	public void UpdateUIControllers()
	{
		PedalController.INSTANCE.InitPedal();
		ThrottleController.INSTANCE.InitThrottleBar();
		SteeringWheelController.INSTANCE.InitSteering();
		OnChangeHand();
	}

	/// <summary>
	/// The controls changed sides: the hand brake's touch area moves with its button.
	/// </summary>
	public void OnChangeHand()
	{
		if (HandbrakeController.INSTANCE != null)
		{
			HandbrakeController.INSTANCE.updateRect();
		}
	}
}
