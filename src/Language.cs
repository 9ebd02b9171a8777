using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the current language, read from Resources/Languages/&lt;CODE&gt;.txt (key=value
/// lines, \n for a line break). A key missing there falls back to English, then to the key itself.
/// The language at start is the one chosen in GAME_SETTINGS.
/// </summary>
public static class Language
{
	private static LanguageCode m_current = LanguageCode.EN;
	private static Dictionary<string, string> m_strings = null;
	private static Dictionary<string, string> m_english = null;

	public static LanguageCode CurrentLanguage()
	{
		if (m_strings == null)
		{
			SwitchLanguage(GAME_SETTINGS.Language);
		}
		return m_current;
	}

	public static string Get(string key)
	{
		CurrentLanguage();
		string text;
		if (m_strings.TryGetValue(key, out text) || m_english.TryGetValue(key, out text))
		{
			return text;
		}
		Debug.LogWarning("Missing text [" + key + "] in " + m_current);
		return key;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		if (m_english == null)
		{
			m_english = Load(LanguageCode.EN);
		}
		m_current = code;
		m_strings = Load(code);
	}

	private static Dictionary<string, string> Load(LanguageCode code)
	{
		Dictionary<string, string> strings = new Dictionary<string, string>();
		TextAsset file = Resources.Load("Languages/" + code, typeof(TextAsset)) as TextAsset;
		if (file != null)
		{
			foreach (string line in file.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
				{
					strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
		}
		return strings;
	}
}
