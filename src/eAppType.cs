/// <summary>
/// Whether the app is the full or lite build; qty counts the two.
/// </summary>
public enum eAppType
{
	full = 0,
	lite,
	qty
}
