using UnityEngine;

/// <summary>
/// Gives a button its label in the current language: the text of localizedText, upper-cased, set
/// when the button starts. SetTextByForce sets a text of the caller's own, which the localized one
/// no longer replaces.
/// </summary>
public class UIButtonExtention : MonoBehaviour
{
	public string localizedText = string.Empty;

	private bool m_isForced = false;

	void Start()
	{
		if (!m_isForced && localizedText != string.Empty)
		{
			Label().Text = Language.Get(localizedText).ToUpper();
		}
	}

	public void SetTextByForce(string text)
	{
		m_isForced = true;
		Label().Text = text;
	}

	private SpriteText Label()
	{
		return GetComponentsInChildren<SpriteText>(true)[0];
	}
}
