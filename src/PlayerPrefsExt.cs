using UnityEngine;

/// <summary>
/// The game's one way into PlayerPrefs for its saved values.
/// </summary>
public static class PlayerPrefsExt
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
