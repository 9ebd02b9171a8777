/// <summary>
/// What a navigation input does to a menu item: highlight it, select it, or nothing.
/// </summary>
public enum NavigationAction
{
	HighLightItem = 0,
	SelectItem,
	DoNathing,

	qty
}
