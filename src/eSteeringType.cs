/// <summary>
/// this enum is used for conditions
/// </summary>
public enum eSteeringType
{
	accelerometer=0,
	virtual_wheel,
	qty
}
