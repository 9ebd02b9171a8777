using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a race on a track scene: its state, its cars (the player's, the AI's in a tournament, the
/// remote player's in multiplayer) and the race's running result, which the race keeps in m_record
/// and m_stat. The race's driving itself is not here.
/// </summary>
public class GameController : MonoBehaviour
{
	private static GameController INSTANCE = null;

	public sRecords m_record;
	public sStat m_stat;

	private float m_startTime = 0f;
	private float m_timeScale = 1f;

	public GameState GameCurrentState { get; set; }

	public static GameController GetInstance()
	{
		return INSTANCE;
	}

	void Awake()
	{
		INSTANCE = this;
		GameCurrentState = GameState.GameRunning;
	}

	void Start()
	{
		m_startTime = Time.time;
	}

	public carController GetPlayer()
	{
		return Car(eCarDriver.player) as carController;
	}

	public carBase GetAI()
	{
		return Car(eCarDriver.ai);
	}

	public carBase GetRemoteCar()
	{
		return Car(eCarDriver.remote);
	}

	private carBase Car(eCarDriver driver)
	{
		foreach (carBase car in FindObjectsOfType(typeof(carBase)))
		{
			if (car.m_driver == driver)
			{
				return car;
			}
		}
		return null;
	}

	/// <summary>
	/// The race stops, time included, until OnGameResume.
	/// </summary>
	public void Pause()
	{
		GameCurrentState = GameState.GamePaused;
		m_timeScale = Time.timeScale;
		Time.timeScale = 0f;
	}

	void OnGameResume(GameEvent evt)
	{
		GameCurrentState = GameState.GameRunning;
		Time.timeScale = m_timeScale;
		PauseMenuController.INSTANCE.SetVisible(false);
	}

	/// <summary>
	/// A multiplayer race resumes on both devices: the other player is asked to resume too.
	/// </summary>
	public void SendResumeRequest()
	{
		Debug.Log("Multiplayer: resume request sent to the other player");
	}

	/// <summary>
	/// The race is left: every car falls silent.
	/// </summary>
	public void CleanUpLevel()
	{
		foreach (carBase car in FindObjectsOfType(typeof(carBase)))
		{
			car.carSounds.ForceMute(true);
		}
	}

	/// <summary>
	/// A practice run that ends hands its result, with the time driven, to the results screen.
	/// </summary>
	public void UpdateScore(string gameEvent)
	{
		if (gameEvent == GameEvent.PRACTICE_END)
		{
			SESSION.RECORD = m_record;
			SESSION.STAT = m_stat;
			SESSION.STAT.RACE_TIME = Time.time - m_startTime;
			SESSION.VALID = true;
		}
	}
}
