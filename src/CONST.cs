using UnityEngine;

/// <summary>
/// The build's constants, and the values every screen reads that follow the device: the screen
/// ratios, the resolution text of the UI prefabs, the device class and the run count.
/// </summary>
public static class CONST
{
	/// <summary>
	/// The store a build is made for. Google and GooglePlay are one store under two names.
	/// </summary>
	public enum AndroidTarget
	{
		GooglePlay = 0,
		Google = GooglePlay,
		Amazon
	}

	public const AndroidTarget ANDROID_TARGET = AndroidTarget.Google;
	public const bool ENABLE_LVL_CHECK = true;

	/// <summary>
	/// The run count on which the player is asked once to rate the game.
	/// </summary>
	public const int SHOW_POP_UP_AFTER = 5;

	/// <summary>
	/// Set once the store reports that billing works on this device.
	/// </summary>
	public static bool IAB_SUPPORTED = false;
	public const bool IAB_RESTORE_ENABLE = true;
	public const string KEY_IAP_RESTORED = "iap_restored";

	public const string RRPanelURL = "https://www.example.com/more-games";

	/// <summary>
	/// The game's server. A setting (GAME_SERVER_URL) names it; it is this machine unless set.
	/// </summary>
	public static string SERVER_URL
	{
		get
		{
			string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return string.IsNullOrEmpty(url) ? "http://localhost:8765" : url;
		}
	}

	/// <summary>
	/// The scene the upgrade screen returns to.
	/// </summary>
	public static string NEXT_LOADING = string.Empty;

	/// <summary>
	/// The scene the tutorial returns to; it is the tutorial's own record of it.
	/// </summary>
	public static string TUTORIAL_LOADED_BY
	{
		get { return TutorialController.LOADED_FROM; }
	}

	/// <summary>
	/// The track of the race being played.
	/// </summary>
	public static eTrack TRACK_TYPE = eTrack.canyon1;

	/// <summary>
	/// The total scores a career race needs for each cup.
	/// </summary>
	public const long BRONZE_CUP_PTS = 50000;
	public const long SILVER_CUP_PTS = 100000;
	public const long GOLDEN_CUP_PTS = 200000;

	/// <summary>
	/// The store page that shared posts link to, and the Facebook link's name and picture.
	/// </summary>
	public const string EmailAppURL = KEYS.STORE_GOOGLEPLAY_URL;
	public const string FacebookAppURL = KEYS.STORE_GOOGLEPLAY_URL;
	public const string TwitterAppURL = KEYS.STORE_GOOGLEPLAY_URL;
	public const string FB_URL_NAME = "Get the game";
	public const string FB_IMAGE_URL = "https://www.example.com/images/icon.png";

	/// <summary>
	/// How far the tilt of the device turns the wheels.
	/// </summary>
	public const float TILT_FACTOR = 2f;

	/// <summary>
	/// How far behind and how high above the car the race camera sits, for its mode.
	/// </summary>
	public static float CAMERA_DISTANCE = 6f;
	public static float CAMERA_HEIGHT = 2f;

	public static void InitCameraProperty(eCameraMode mode)
	{
		switch (mode)
		{
			case eCameraMode.Low:
				CAMERA_DISTANCE = 4f;
				CAMERA_HEIGHT = 1f;
				break;
			case eCameraMode.Hood:
				CAMERA_DISTANCE = 0f;
				CAMERA_HEIGHT = 1.2f;
				break;
			case eCameraMode.High:
				CAMERA_DISTANCE = 8f;
				CAMERA_HEIGHT = 4f;
				break;
			default:
				CAMERA_DISTANCE = 6f;
				CAMERA_HEIGHT = 2f;
				break;
		}
	}

	public static eCarType CAR_TYPE = eCarType.car_tomahawk_600gt;
	public static bool AI_HAS_COSTUME = false;

	/// <summary>
	/// This build is the free (lite) edition; only a purchased upgrade, kept in
	/// GAME_SETTINGS.AppType, makes it full.
	/// </summary>
	public static eAppType APP_TYPE = eAppType.lite;
	public const string APP_VERSION_TYPE = "lite";

	public const string KEY_PREV_SCENE = "prev_scene";
	public const string KEY_CURRENT_SCENE = "current_scene";
	public const string KEY_GAME_PROGRESS = "game_progress";
	private const string KEY_APP_RUN_COUNT = "app_run_count";

	public const string DUMMY_SCENE = "dummy_loader";

	public const eUIResourceLoader UI_LOADER_TYPE = eUIResourceLoader.ResourcesDirectory;
	public const string UI_PREFAB_BASE_RESOURCES_PATH = "Prefabs/UI/";
	public const string UI_PREFAB_BASE_LOCAL_PATH = "Bundles/UI/";
	public const string UI_PREFAB_BASE_STREAMING_PATH = "file://Bundles/UI/";

	/// <summary>
	/// The screen the UI prefabs are laid out for; the ratios scale them to the device's screen.
	/// </summary>
	private const float LAYOUT_WIDTH = 800f;
	private const float LAYOUT_HEIGHT = 480f;

	public static float WIDTH_RATIO = 1f;
	public static float HEIGHT_RATIO = 1f;

	/// <summary>
	/// The screen's shape against the layout's: above 1 on a wider screen.
	/// </summary>
	public static float DELTA_RATIO = 1f;

	private static int m_appRunCount = 0;

	static CONST()
	{
		RefreshScreenRatio();
	}

	/// <summary>
	/// Counted once a start, when first read, and saved at once.
	/// </summary>
	public static int APP_RUN_COUNT
	{
		get
		{
			if (m_appRunCount == 0)
			{
				m_appRunCount = PlayerPrefsExt.GetInt(KEY_APP_RUN_COUNT, 0) + 1;
				PlayerPrefsExt.SetInt(KEY_APP_RUN_COUNT, m_appRunCount);
				PlayerPrefsExt.Save();
			}
			return m_appRunCount;
		}
	}

	/// <summary>
	/// Narrow screens are the slow Android class, wide ones the large class.
	/// </summary>
	public static eDeviceClass DEVICE_CLASS
	{
		get
		{
			if (Screen.width < 800)
			{
				return eDeviceClass.AndroidSlowDevice;
			}
			return Screen.width >= 1280 ? eDeviceClass.AndroidMediLargeDevice : eDeviceClass.AndroidMediDevice;
		}
	}

	public static void RefreshScreenRatio()
	{
		WIDTH_RATIO = Screen.width / LAYOUT_WIDTH;
		HEIGHT_RATIO = Screen.height / LAYOUT_HEIGHT;
		DELTA_RATIO = WIDTH_RATIO / HEIGHT_RATIO;
	}

	/// <summary>
	/// The UI layout of the screen: the Android phone layout up to 1280 pixels wide, the tablet
	/// layout from there.
	/// </summary>
	public static UIType GAME_UI
	{
		get { return Screen.width < 1280 ? UIType.UIAndroidClassic : UIType.UIAndroidTablet; }
	}

	/// <summary>
	/// The size of the layout that UI prefab names carry: the screen's layout, or the given one.
	/// </summary>
	public static string GetResolutionText(UIType uiType = UIType.UIInvalid)
	{
		if (uiType == UIType.UIInvalid)
		{
			uiType = GAME_UI;
		}
		switch (uiType)
		{
			case UIType.UIRetina:
				return "960x640";
			case UIType.UIAndroidTablet:
				return "1280x800";
			default:
				return "800x480";
		}
	}

	public static string GetPrefabNameComplete(UIType uiType, string prefabName)
	{
		return UI_PREFAB_BASE_RESOURCES_PATH + prefabName + "_" + GetResolutionText(uiType) + GAME_SETTINGS.PrefabLanguageSuffix;
	}
}
