using UnityEngine;

/// <summary>
/// The race camera: it follows the player's car from behind, as far and as high as its mode says.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public static CameraFollow INSTANCE = null;

	public eCameraMode m_mode = eCameraMode.Normal;

	void Awake()
	{
		INSTANCE = this;
	}

	void Start()
	{
		InitializeCamera(GAME_SETTINGS.CameraMode, true, false);
	}

	/// <summary>
	/// A new mode takes the camera's place at once when asked (snap), and is told when the player
	/// chose it (announce).
	/// </summary>
	public void InitializeCamera(eCameraMode mode, bool snap, bool announce)
	{
		m_mode = mode;
		CONST.InitCameraProperty(mode);
		if (announce)
		{
			Debug.Log("Camera: " + mode);
		}
		if (snap)
		{
			Follow();
		}
	}

	void LateUpdate()
	{
		Follow();
	}

	private void Follow()
	{
		GameController game = GameController.GetInstance();
		carController car = game != null ? game.GetPlayer() : null;
		if (car != null)
		{
			transform.position = car.transform.position - car.transform.forward * CONST.CAMERA_DISTANCE + Vector3.up * CONST.CAMERA_HEIGHT;
			transform.eulerAngles = car.transform.eulerAngles;
		}
	}
}
