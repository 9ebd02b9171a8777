using UnityEngine;
/// <summary>
/// this enum is used for car wheels
/// </summary>
public enum eCarWheel
{
	wheel_fl = 0,
	wheel_fr,
	wheel_rl,
	wheel_rr,
	wheel_qty,
}
