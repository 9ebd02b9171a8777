/// <summary>
/// Where a car's steering comes from: the value set last, from -1 (full left) to 1 (full right).
/// The on-screen steering wheel sets it; carAndroidSteer reads the pad, keypad or tilt itself.
/// </summary>
public class carSteering
{
	public float ACCELEROMRTER_DEAD_ZONE = 0.05f;

	protected float m_horizontal = 0f;
	protected carBase m_playerRef = null;

	public virtual void SetSteering(float value)
	{
		m_horizontal = value < -1f ? -1f : (value > 1f ? 1f : value);
	}

	public virtual float SteerValue
	{
		get { return m_horizontal; }
	}

	public virtual void Update()
	{
	}
}
