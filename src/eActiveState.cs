//this is for active state bool flag....
/// <summary>
/// Options are disabled
/// Options are enabled
/// Total of options
/// </summary>
public enum eActiveState
{
	disabled = 0,
	enabled,
	qty
}
