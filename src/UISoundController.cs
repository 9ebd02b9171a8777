using UnityEngine;

/// <summary>
/// Plays the menus' sounds and music at the volumes of GAME_SETTINGS. One source plays the effects,
/// another the looping menu music.
/// </summary>
public class UISoundController : MonoBehaviour
{
	private static UISoundController INSTANCE = null;

	private AudioClip[] m_clips = new AudioClip[(int)UISound.MAX_UI_SOUND];
	private AudioClip m_musicClip = null;
	private AudioClip m_rollingClip = null;
	private AudioSource m_fxSource = null;
	private AudioSource m_musicSource = null;

	public static UISoundController GetInstance()
	{
		return INSTANCE;
	}

	void Awake()
	{
		INSTANCE = this;
		for (int i = 0; i < m_clips.Length; i++)
		{
			m_clips[i] = AudioClip.Create(((UISound)i).ToString(), 1, 1, 44100, false);
		}
		m_musicClip = AudioClip.Create("UI_MUSIC", 1, 2, 44100, true);
		m_rollingClip = AudioClip.Create("ROLLING", 1, 1, 44100, false);
		m_fxSource = gameObject.AddComponent<AudioSource>();
		m_musicSource = gameObject.AddComponent<AudioSource>();
		m_musicSource.clip = m_musicClip;
		m_musicSource.loop = true;
	}

	public void PlaySoundById(UISound id)
	{
		m_fxSource.PlayOneShot(m_clips[(int)id], GAME_SETTINGS.SoundFxVolume);
	}

	/// <summary>
	/// Starts the music unless it already plays, so moving between menus keeps it going.
	/// </summary>
	public void PlayUIMusic()
	{
		if (!m_musicSource.isPlaying)
		{
			m_musicSource.volume = GAME_SETTINGS.MusicVolume;
			m_musicSource.Play();
		}
	}

	public void StopUIMusic()
	{
		m_musicSource.Stop();
	}

	public void AdjustUIMusicVolume()
	{
		m_musicSource.volume = GAME_SETTINGS.MusicVolume;
	}

	/// <summary>
	/// A looping counter sound on its own object; the caller destroys the object to stop it.
	/// </summary>
	public GameObject PlayRollingSound()
	{
		GameObject go = new GameObject("UIRollingSound");
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = m_rollingClip;
		source.loop = true;
		source.volume = GAME_SETTINGS.SoundFxVolume;
		source.Play();
		return go;
	}
}
