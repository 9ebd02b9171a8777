/// <summary>
/// enum specifies sound types
/// </summary>
public enum eCarVolumeType
{
	MotorOn = 0,
	MotorOff,
	Rumble,
	Exhaust,
	Turbo,
	qty
}
