/// <summary>
/// Engine load states: steady, accelerating, decelerating or shifting up; qty is 4.
/// </summary>
public enum eMotorState
{
	ConstantSpeed = 0,
	Accel,
	Decel,
	GearUp,

	qty
}
