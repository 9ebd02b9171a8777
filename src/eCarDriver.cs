/// <summary>
/// this enum is used for the driver of a car
/// </summary>
public enum eCarDriver
{
	player = 0,
	ai,
	remote,
	qty
}
