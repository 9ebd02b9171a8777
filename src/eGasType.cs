/// <summary>
/// this enum is used for conditions
/// </summary>
public enum eGasType
{
	gastype_pedal=0,
	gastype_throttle,
	gastype_keyboard,
	gastype_qty
}
