using UnityEngine;

/// <summary>
/// On the loading screen LevelLoading puts up. It outlives the dummy scene, then loads the scene
/// LevelLoading left under CONST.KEY_CURRENT_SCENE, and stays until the new screen hides it
/// (UIBase.HideLoadingScreen).
/// </summary>
public class RRLoadingScreenController : MonoBehaviour
{
	private bool m_isLoading = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (!m_isLoading && Application.loadedLevelName == CONST.DUMMY_SCENE)
		{
			m_isLoading = true;
			Application.LoadLevel(PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE, GameManager.GetLevelName(eGameState.gamestate_main_menu)));
		}
	}
}
