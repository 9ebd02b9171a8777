using System;

/// <summary>
/// Helpers shared by the screens: the licence cache among them.
/// </summary>
public static class GameUtil
{
	private const string KEY_LICENSE = "license_state";
	private const string KEY_LICENSE_CACHE_TIME = "license_cache_time";

	public static bool ContainsOnlyASCIICharacter(string text)
	{
		foreach (char c in text)
		{
			if (c > 127)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Records in the licence cache that the licence check passed.
	/// </summary>
	public static void MarkGreen()
	{
		PlayerPrefsExt.SetString(KEY_LICENSE, "licensed");
	}

	/// <summary>
	/// Stamps the licence cache with the time of this check.
	/// </summary>
	public static void UpdateCache()
	{
		PlayerPrefsExt.SetString(KEY_LICENSE_CACHE_TIME, DateTime.UtcNow.Ticks.ToString());
	}
}
