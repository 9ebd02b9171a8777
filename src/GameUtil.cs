using System;
using UnityEngine;

/// <summary>
/// Helpers shared by the screens: the licence cache among them.
/// </summary>
public static class GameUtil
{
	private const string KEY_LICENSE = "license_state";
	private const string KEY_LICENSE_CACHE_TIME = "license_cache_time";
	private const string KEY_UUID = "device_uuid";

	/// <summary>
	/// A licence check is trusted for this long before the next one.
	/// </summary>
	private static readonly TimeSpan LICENSE_CACHE_TIME = TimeSpan.FromDays(7);

	/// <summary>
	/// The first object of that name among the parent's descendants, depth first.
	/// </summary>
	public static GameObject FindChildByName(GameObject parent, string name)
	{
		foreach (Transform child in parent.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = FindChildByName(child.gameObject, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The name kept to what a name may hold (letters, digits, spaces and - _ .), trimmed.
	/// </summary>
	public static string ValidateName(string name)
	{
		System.Text.StringBuilder kept = new System.Text.StringBuilder();
		foreach (char c in name)
		{
			if (c < 128 && (char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_' || c == '.'))
			{
				kept.Append(c);
			}
		}
		return kept.ToString().Trim();
	}

	public static bool IsValidEmail(string email)
	{
		return System.Text.RegularExpressions.Regex.IsMatch(email, @"^[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,}$");
	}

	/// <summary>
	/// This install's own id, made on first use and kept.
	/// </summary>
	public static string GetUUID()
	{
		string uuid = PlayerPrefsExt.GetString(KEY_UUID, string.Empty);
		if (uuid == string.Empty)
		{
			uuid = Guid.NewGuid().ToString("N");
			PlayerPrefsExt.SetString(KEY_UUID, uuid);
		}
		return uuid;
	}

	/// <summary>
	/// The rectangle of a UI shape of that size around its centre.
	/// </summary>
	public static Rect CreateRectAroundUIShape(Vector3 center, float width, float height)
	{
		return new Rect(center.x - width / 2f, center.y - height / 2f, width, height);
	}

	/// <summary>
	/// Minutes and seconds, "m:ss", with hundredths ("m:ss.ff") when asked.
	/// </summary>
	public static string getFormattedTime(float time, bool withHundredths)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0f, time));
		string text = (int)span.TotalMinutes + ":" + span.Seconds.ToString("00");
		return withHundredths ? text + "." + (span.Milliseconds / 10).ToString("00") : text;
	}

	/// <summary>
	/// A speed the race measures in km/h, given in mph for the screens that show miles.
	/// </summary>
	public static float MileToKm(float speed)
	{
		return (float)Math.Round(speed * 0.621371f);
	}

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
		PlayerPrefsExt.SetString(KEY_LICENSE, eLicenseState.licensed.ToString());
	}

	/// <summary>
	/// Records in the licence cache that the licence check failed.
	/// </summary>
	public static void MarkLocked()
	{
		PlayerPrefsExt.SetString(KEY_LICENSE, eLicenseState.nonLicensed.ToString());
	}

	/// <summary>
	/// The licence state the cache holds: notInitialize before any check was recorded.
	/// </summary>
	public static eLicenseState CacheLicense()
	{
		string state = PlayerPrefsExt.GetString(KEY_LICENSE, eLicenseState.notInitialize.ToString());
		return (eLicenseState)Enum.Parse(typeof(eLicenseState), state);
	}

	/// <summary>
	/// True when no check was stamped yet, or the last one is older than the cache time.
	/// </summary>
	public static bool IsCacheExpire()
	{
		long ticks;
		if (!long.TryParse(PlayerPrefsExt.GetString(KEY_LICENSE_CACHE_TIME, string.Empty), out ticks))
		{
			return true;
		}
		return DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc) > LICENSE_CACHE_TIME;
	}

	/// <summary>
	/// Stamps the licence cache with the time of this check.
	/// </summary>
	public static void UpdateCache()
	{
		PlayerPrefsExt.SetString(KEY_LICENSE_CACHE_TIME, DateTime.UtcNow.Ticks.ToString());
	}
}
