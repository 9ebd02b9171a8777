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
