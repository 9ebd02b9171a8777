/// <summary>
/// this enum is used for turning
/// </summary>
public enum eTurnType
{
	turntype_tilt=0,
	turntype_steering,
	turntype_keyboard,
	turntype_qty=3
}
