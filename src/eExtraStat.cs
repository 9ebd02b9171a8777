/// <summary>
/// Extra-menu states, with none at 0 and qty counting the four values.
/// </summary>
public enum eExtraStat
{
	none = 0,
	partner,
	credit,
	sound,
	qty
}
