using UnityEngine;

/// <summary>
/// A car's engine and tire sounds: the engine loops with a pitch that follows the motor's rpm and a
/// volume scaled by VolumeEngineMult; a tire start plays once.
/// </summary>
public class CarSoundController : MonoBehaviour
{
	/// <summary>
	/// The rpm at which the engine sound plays at its recorded pitch.
	/// </summary>
	private const float BASE_RPM = 4000f;

	private AudioSource m_engine = null;
	private AudioSource m_tires = null;
	private bool m_isMuted = false;
	private bool m_isForcedMute = false;

	public float VolumeEngineMult { get; set; }

	public void Init(eCarSoundType soundType, bool isShowRoom)
	{
		m_engine = gameObject.AddComponent<AudioSource>();
		m_engine.clip = AudioClip.Create("ENGINE_" + soundType, 1, 1, 44100, true);
		m_engine.loop = true;
		m_tires = gameObject.AddComponent<AudioSource>();
		m_tires.clip = AudioClip.Create(isShowRoom ? "TIRE_START_SHOWROOM" : "TIRE_START", 1, 1, 44100, false);
		m_engine.Play();
	}

	/// <summary>
	/// The engine's pitch follows the rpm, raised by the offsets for the engine's load.
	/// </summary>
	public void UpdateMotor(float rpm, float rpmOffset, float loadOffset)
	{
		m_engine.pitch = (rpm + rpmOffset) / BASE_RPM + loadOffset / 100f;
		m_engine.volume = VolumeEngineMult;
	}

	public void SetMute(bool mute)
	{
		m_isMuted = mute;
		ApplyMute();
	}

	public void ForceMute(bool mute)
	{
		m_isForcedMute = mute;
		ApplyMute();
	}

	public void SetDopplerEffect(float value)
	{
		m_engine.dopplerLevel = value;
		m_tires.dopplerLevel = value;
	}

	public void DoTireStart()
	{
		m_tires.Play();
	}

	private void ApplyMute()
	{
		m_engine.mute = m_isMuted || m_isForcedMute;
		m_tires.mute = m_engine.mute;
	}
}
