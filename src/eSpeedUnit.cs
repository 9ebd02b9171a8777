/// <summary>
/// enum type SpeedUnit to define different speed Unit
/// use KPH for kilometer per hour
/// use MPH for miles per hour
/// </summary>
public enum eSpeedUnit
{
	mph = 0,
	kph,
	qty
}
