/// <summary>
/// HUD placement for right or left hand; qty counts the two.
/// </summary>
public enum eHUDLayout
{
	layout_right=0,
	layout_left,
	qty
}
