/// <summary>
/// The player's settings, each kept in PlayerPrefs so they last from one run to the next.
/// </summary>
public static class GAME_SETTINGS
{
	private const string KEY_APP_TYPE = "settings_app_type";

	/// <summary>
	/// Set full only by the purchase of the upgrade bundle.
	/// </summary>
	public static eAppType AppType
	{
		get { return (eAppType)PlayerPrefsExt.GetInt(KEY_APP_TYPE, (int)eAppType.lite); }
		set { PlayerPrefsExt.SetInt(KEY_APP_TYPE, (int)value); }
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
}
