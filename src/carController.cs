using UnityEngine;

/// <summary>
/// The player's car: its hand brake, its slide (the angle between where it points and where it
/// goes) and its steering, taken from the source the settings choose at the sensitivity chosen.
/// </summary>
public class carController : carBase
{
	private carSteering m_steering = null;
	private float m_steerSensitivity = 1f;

	public bool EBrake { get; set; }
	public float EBrakeRemainingTimeNorm { get; set; }

	public float SlideSpeed
	{
		get { return Vector3.Angle(transform.forward, rigidbody.velocity); }
	}

	protected override void Awake()
	{
		m_driver = eCarDriver.player;
		base.Awake();
		UpdateSteering();
		SetSteerSensitivity();
	}

	/// <summary>
	/// Tilt (and pads) steer with the accelerometer setting; the on-screen wheel otherwise.
	/// </summary>
	public void UpdateSteering()
	{
		m_steering = GAME_SETTINGS.SteeringType == eSteeringType.accelerometer ? new carAndroidSteer(this) : new carSteering();
	}

	/// <summary>
	/// The sensitivity setting scales the steering from half (min) to one and a half (max).
	/// </summary>
	public void SetSteerSensitivity()
	{
		m_steerSensitivity = 0.5f + 0.25f * (int)GAME_SETTINGS.SensitivitySettings;
	}

	/// <summary>
	/// The steering the car's wheels take this frame, from -1 to 1.
	/// </summary>
	public float SteerInput
	{
		get { return Mathf.Clamp(m_steering.SteerValue * m_steerSensitivity, -1f, 1f); }
	}

	void Update()
	{
		m_steering.Update();
	}
}
