/// <summary>
/// The languages of the game's texts; each names its strings file, Resources/Languages/&lt;CODE&gt;.txt.
/// </summary>
public enum LanguageCode
{
	EN = 0,
	FR,
	DE,
	IT,
	ES,
	PT,
	RU,
	JA,
	KO,
	ZH
}
