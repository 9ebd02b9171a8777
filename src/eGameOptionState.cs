/// <summary>
/// The panel of the pause menu that is open.
/// </summary>
public enum eGameOptionState
{
	gameoptions = 0,
	mainsettings,
	adjustControls,
	changePosition,
	qty
}
