/// <summary>
/// The player's settings, each kept in PlayerPrefs so they last from one run to the next.
/// </summary>
public static class GAME_SETTINGS
{
	private const string KEY_APP_TYPE = "settings_app_type";
	private const string KEY_LANGUAGE = "settings_language";
	private const string KEY_MUSIC_VOLUME = "settings_music_volume";
	private const string KEY_SOUND_FX_VOLUME = "settings_sound_fx_volume";
	private const string KEY_SHOW_TUTORIAL = "settings_show_tutorial";
	private const string KEY_LB_DEFAULT_INDEX = "settings_lb_default_index";
	private const string KEY_TOURNAMENT_STAGE = "settings_tournament_stage";
	private const string KEY_CAMERA_MODE = "settings_camera_mode";
	private const string KEY_GAME_DIFFICULTY = "settings_game_difficulty";
	private const string KEY_SENSITIVITY = "settings_sensitivity";
	private const string KEY_STABILITY = "settings_stability";
	private const string KEY_STEERING_TYPE = "settings_steering_type";
	private const string KEY_UNIT_TYPE = "settings_unit_type";
	private const string KEY_LB_AUTO_MODE = "settings_lb_auto_mode";
	private const string KEY_LB_DEFAULT_MODE = "settings_lb_default_mode";
	private const string KEY_ENGINE_FX = "settings_engine_fx";
	private const string KEY_BOV_SOUND = "settings_bov_sound";
	private const string KEY_CROWD_SOUND = "settings_crowd_sound";
	private const string KEY_COMMENTARY_SOUND = "settings_commentary_sound";
	private const string KEY_SHOW_SETTINGS_TIP = "settings_show_settings_tip";
	private const string KEY_RESET_UI_LAYOUT = "settings_reset_ui_layout";
	private const string KEY_CONGRATS_SCREEN = "settings_congrats_screen";
	private const string KEY_CONTROL_TYPE = "settings_control_type";
	private const string KEY_HUD_LAYOUT = "settings_hud_layout";
	private const string KEY_HUD_OPACITY = "settings_hud_opacity";
	private const string KEY_THROTTLE_STYLE = "settings_throttle_style";
	private const string KEY_SHARE_POST_REWARD = "settings_share_post_reward";

	/// <summary>
	/// The most cash that sharing results can earn in all.
	/// </summary>
	public const int MAX_SCORE_REWARD_AMOUNT = 500;

	/// <summary>
	/// Scales the cash a race may credit at most.
	/// </summary>
	public const int MONEY_FACTOR = 1;

	/// <summary>
	/// Set full only by the purchase of the upgrade bundle.
	/// </summary>
	public static eAppType AppType
	{
		get { return (eAppType)PlayerPrefsExt.GetInt(KEY_APP_TYPE, (int)eAppType.lite); }
		set { PlayerPrefsExt.SetInt(KEY_APP_TYPE, (int)value); }
	}

	public static LanguageCode Language
	{
		get { return (LanguageCode)PlayerPrefsExt.GetInt(KEY_LANGUAGE, (int)LanguageCode.EN); }
		set { PlayerPrefsExt.SetInt(KEY_LANGUAGE, (int)value); }
	}

	public static float MusicVolume
	{
		get { return PlayerPrefsExt.GetFloat(KEY_MUSIC_VOLUME, 1f); }
		set { PlayerPrefsExt.SetFloat(KEY_MUSIC_VOLUME, value); }
	}

	public static float SoundFxVolume
	{
		get { return PlayerPrefsExt.GetFloat(KEY_SOUND_FX_VOLUME, 1f); }
		set { PlayerPrefsExt.SetFloat(KEY_SOUND_FX_VOLUME, value); }
	}

	public static eCameraMode CameraMode
	{
		get { return (eCameraMode)PlayerPrefsExt.GetInt(KEY_CAMERA_MODE, (int)eCameraMode.Normal); }
		set { PlayerPrefsExt.SetInt(KEY_CAMERA_MODE, (int)value); }
	}

	public static eGameDifficulty GameDifficulty
	{
		get { return (eGameDifficulty)PlayerPrefsExt.GetInt(KEY_GAME_DIFFICULTY, (int)eGameDifficulty.medium); }
		set { PlayerPrefsExt.SetInt(KEY_GAME_DIFFICULTY, (int)value); }
	}

	public static eSensitivitySettings SensitivitySettings
	{
		get { return (eSensitivitySettings)PlayerPrefsExt.GetInt(KEY_SENSITIVITY, (int)eSensitivitySettings.medium); }
		set { PlayerPrefsExt.SetInt(KEY_SENSITIVITY, (int)value); }
	}

	public static eActiveState StabilityState
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_STABILITY, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_STABILITY, (int)value); }
	}

	public static eSteeringType SteeringType
	{
		get { return (eSteeringType)PlayerPrefsExt.GetInt(KEY_STEERING_TYPE, (int)eSteeringType.accelerometer); }
		set { PlayerPrefsExt.SetInt(KEY_STEERING_TYPE, (int)value); }
	}

	/// <summary>
	/// The speed unit; until the player picks one, the unit of the language.
	/// </summary>
	public static eSpeedUnit UnitType
	{
		get { return (eSpeedUnit)PlayerPrefsExt.GetInt(KEY_UNIT_TYPE, (int)GetUnitTypeLanguage()); }
		set { PlayerPrefsExt.SetInt(KEY_UNIT_TYPE, (int)value); }
	}

	/// <summary>
	/// English speakers count in miles, the other languages in kilometres.
	/// </summary>
	public static eSpeedUnit GetUnitTypeLanguage()
	{
		return Language == LanguageCode.EN ? eSpeedUnit.mph : eSpeedUnit.kph;
	}

	/// <summary>
	/// Whether a score is sent to the leaderboard without asking.
	/// </summary>
	public static eActiveState LBAutoMode
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_LB_AUTO_MODE, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_LB_AUTO_MODE, (int)value); }
	}

	public static eLBType LBDefaultMode
	{
		get { return (eLBType)PlayerPrefsExt.GetInt(KEY_LB_DEFAULT_MODE, (int)eLBType.online); }
		set { PlayerPrefsExt.SetInt(KEY_LB_DEFAULT_MODE, (int)value); }
	}

	public static float EngineFxValue
	{
		get { return PlayerPrefsExt.GetFloat(KEY_ENGINE_FX, 1f); }
		set { PlayerPrefsExt.SetFloat(KEY_ENGINE_FX, value); }
	}

	/// <summary>
	/// The blow-off valve's sound.
	/// </summary>
	public static eActiveState BOVSound
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_BOV_SOUND, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_BOV_SOUND, (int)value); }
	}

	/// <summary>
	/// The crowd's sound.
	/// </summary>
	public static eActiveState CrowSound
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_CROWD_SOUND, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_CROWD_SOUND, (int)value); }
	}

	public static eActiveState CommentrySound
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_COMMENTARY_SOUND, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_COMMENTARY_SOUND, (int)value); }
	}

	/// <summary>
	/// 1 once the options screen showed its tip.
	/// </summary>
	public static int ShowSettingsTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_SETTINGS_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_SETTINGS_TIP, value); }
	}

	/// <summary>
	/// 1 asks the race HUD to put its controls back in their default places.
	/// </summary>
	public static int ResetUILayout
	{
		get { return PlayerPrefsExt.GetInt(KEY_RESET_UI_LAYOUT, 0); }
		set { PlayerPrefsExt.SetInt(KEY_RESET_UI_LAYOUT, value); }
	}

	/// <summary>
	/// Throttle bar or pedals on the race HUD.
	/// </summary>
	public static eControlType ControlType
	{
		get { return (eControlType)PlayerPrefsExt.GetInt(KEY_CONTROL_TYPE, (int)eControlType.throttle); }
		set { PlayerPrefsExt.SetInt(KEY_CONTROL_TYPE, (int)value); }
	}

	/// <summary>
	/// The side of the race HUD the driving controls sit on.
	/// </summary>
	public static eHUDLayout HUDLayout
	{
		get { return (eHUDLayout)PlayerPrefsExt.GetInt(KEY_HUD_LAYOUT, (int)eHUDLayout.layout_right); }
		set { PlayerPrefsExt.SetInt(KEY_HUD_LAYOUT, (int)value); }
	}

	public static eOpacitySettings HUDOpcacity
	{
		get { return (eOpacitySettings)PlayerPrefsExt.GetInt(KEY_HUD_OPACITY, (int)eOpacitySettings.high); }
		set { PlayerPrefsExt.SetInt(KEY_HUD_OPACITY, (int)value); }
	}

	public static eThrottleStyle ThrottleStyle
	{
		get { return (eThrottleStyle)PlayerPrefsExt.GetInt(KEY_THROTTLE_STYLE, (int)eThrottleStyle.style_a); }
		set { PlayerPrefsExt.SetInt(KEY_THROTTLE_STYLE, (int)value); }
	}

	/// <summary>
	/// 1 once the congratulations screen was shown.
	/// </summary>
	public static int CongratsScreen
	{
		get { return PlayerPrefsExt.GetInt(KEY_CONGRATS_SCREEN, 0); }
		set { PlayerPrefsExt.SetInt(KEY_CONGRATS_SCREEN, value); }
	}

	/// <summary>
	/// The cash earned so far by sharing results.
	/// </summary>
	public static int SharePostReward
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHARE_POST_REWARD, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHARE_POST_REWARD, value); }
	}

	/// <summary>
	/// 1 once the tutorial was offered.
	/// </summary>
	public static int ShowTutorial
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_TUTORIAL, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_TUTORIAL, value); }
	}

	/// <summary>
	/// The leaderboard the leaderboards screen opens on.
	/// </summary>
	public static int LBDefaultIndex
	{
		get { return PlayerPrefsExt.GetInt(KEY_LB_DEFAULT_INDEX, 0); }
		set { PlayerPrefsExt.SetInt(KEY_LB_DEFAULT_INDEX, value); }
	}

	public static eTournamentStage TOURNAMENT_STAGE
	{
		get { return (eTournamentStage)PlayerPrefsExt.GetInt(KEY_TOURNAMENT_STAGE, (int)eTournamentStage.none); }
		set { PlayerPrefsExt.SetInt(KEY_TOURNAMENT_STAGE, (int)value); }
	}

	/// <summary>
	/// Every language shares one set of UI prefabs; their texts and fonts change instead.
	/// </summary>
	public static string PrefabLanguageSuffix
	{
		get { return string.Empty; }
	}

	public static string IngamePrefabLanguageSuffix
	{
		get { return string.Empty; }
	}

	/// <summary>
	/// The Asian scripts are drawn smaller, lower and with more space between lines than the latin
	/// ones the labels are laid out for: the drop, in first-character heights, and the two ratios.
	/// </summary>
	private static bool IsAsianLanguage
	{
		get { return Language == LanguageCode.JA || Language == LanguageCode.KO || Language == LanguageCode.ZH; }
	}

	public static float GetLanguageOffset()
	{
		return IsAsianLanguage ? 0.1f : 0f;
	}

	public static float GetLanguageCharacterSizeRatio()
	{
		return IsAsianLanguage ? 0.9f : 1f;
	}

	public static float GetLanguageLineSpacing()
	{
		return IsAsianLanguage ? 1.2f : 1f;
	}
}
