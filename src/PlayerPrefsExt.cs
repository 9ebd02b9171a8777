/*
 * Wraps Unity's PlayerPrefs: each getter returns the value stored under its key, or the given
 * default when none is, and each setter stores one. GAME_SETTINGS and GameUtil keep their saved
 * values through it.
 */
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

	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Writes every changed value to disk now, rather than when Unity next saves them itself.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
