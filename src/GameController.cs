using UnityEngine;

/// <summary>
/// Runs a race on a track scene and holds its state.
/// </summary>
public class GameController : MonoBehaviour
{
	private static GameController INSTANCE = null;

	public GameState GameCurrentState { get; set; }

	public static GameController GetInstance()
	{
		return INSTANCE;
	}

	void Awake()
	{
		INSTANCE = this;
	}
}
