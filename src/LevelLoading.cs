/*
 * Loads a named scene in stages, running as a coroutine. It records the previous game state and
 * scene in PlayerPrefs, frees memory, stores the target scene name, and then creates a loader
 * prefab from one of three sources. Each path ends in Initialize, which switches to the dummy
 * scene. The static isLoading flag blocks a second load from the moment it is set until Initialize
 * clears it. OnApplicationPause saves preferences when the app is paused.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelLoading : MonoBehaviour
{
    /// <summary>
    /// Static, so the guard holds across every LevelLoading instance, and it stays true until
    /// Initialize runs.
    /// </summary>
    private static bool					isLoading = false;

    public static LevelLoading			INSTANCE;
	private static string m_levelName = string.Empty;

    private WWW							www;
    private bool						isInit = false;

    private void Awake() 
    {
        INSTANCE = this;
    }

    public IEnumerator LoadLevelByName(string levelName)
    {
        isInit = false;
        if (!isLoading)
        {
            isLoading = true;
            // Names containing "track_" or "tutorial" get the quality suffix appended, so
            // "track_01" becomes "track_01" plus that suffix before it is stored.
            if (levelName.Contains("track_") || levelName.Contains("tutorial"))
            {
                levelName += QUALITY_SPECS.GetTrackQualitySuffix();
            }
            m_levelName = levelName;

            GameManager.Instance.GamePrevState = GameManager.Instance.GameState;

            // store
            PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);

            GC.Collect(); // free heap memory as much as possible 
            AsyncOperation async = Resources.UnloadUnusedAssets();
            // Waiting here means the unload finishes before the target scene name is stored and
            // the loader is created.
            yield return async;

            // restore for loader to restore
            PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, m_levelName);

            // create loader
            switch (CONST.UI_LOADER_TYPE)
            {
                case eUIResourceLoader.ResourcesDirectory:
                    CreateLoaderFromResources();
                    break;

                case eUIResourceLoader.StreamingDirectory:
                    // This path is asynchronous, so LoadLevelByName returns before the loader
                    // exists, and Initialize runs later when the download completes.
                    StartCoroutine(CreateLoaderFromStreaming());
                    break;

                case eUIResourceLoader.LocalAssetBundleDirectory:
                    CreateLoaderFromLocalAssetBundle();
                    break;
            }
        }
        else
        {
            // Reached when a load is already in progress; nothing is loaded.
            print("Critical Loading Bug!!!");
            yield return 0;
        }
    }

    private void CreateLoaderFromResources()
    {
        string loaderPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "LOADER_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
        Instantiate(Resources.Load(loaderPath));
        Initialize();
    }

    private void CreateLoaderFromLocalAssetBundle()
    {
        string loaderPath = CONST.UI_PREFAB_BASE_LOCAL_PATH + "LOADER_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
        string file = loaderPath + ".unity3d";
		AssetBundle assetBundle = AssetBundle.CreateFromFile(file);
		Instantiate(assetBundle.mainAsset);
		// Passing false releases the bundle's data but keeps the objects already instantiated from
		// it.
		assetBundle.Unload(false);
        Initialize();
    }
	
	private IEnumerator CreateLoaderFromStreaming()
	{
		string assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "LOADER_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		string file = assetPath + ".unity3d";
		www = new WWW(file);
		yield return www;
		
		Instantiate(www.assetBundle.mainAsset);
		www.assetBundle.Unload(false);
		
		www.Dispose();
		www = null;
        Initialize();
	}

    /// <summary>
    /// Leaves the loader object alive, switches to the dummy scene and clears the loading guard;
    /// isInit makes any repeated call a no-op.
    /// </summary>
    private void Initialize()
    {
        if (isInit)
        {
            return;
        }
        Application.LoadLevel(CONST.DUMMY_SCENE);
        isInit = true;
        isLoading = false;
    }

	#region For Android Pause Event
	private void OnApplicationPause(bool pause) 
	{
		if (pause)
		{
			PlayerPrefsExt.Save();
		}
	}
	#endregion
}
