/// <summary>
/// Three countries numbered from 0; qty equals 3.
/// </summary>
public enum eCountry
{
	japan,
	usa,
	swiss,
	qty
}
