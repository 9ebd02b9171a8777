/// <summary>
/// Engine sound layers for throttle on and off across rev ranges, plus turbo, rumble and exhaust.
/// </summary>
public enum eCarSound
{
	OnIdle = 0,
	OnVeryLow,
	OnLow,
	OnMid,
	OnHigh,
	OffIdle,
	OffIdleOffIdle,
	OffVeryLow,
	OffLow,
	OffMid,
	OffHigh,
	OffLimiter,
	OnLimiter,
	TurboDumpLow,
	TurboDumpMed,
	TurboDumpHigh,
	Rumble1,
	Rumble2,
	Rumble3,
	Rumble4,
	ExhaustResonation,
	qty
}

/// <summary>
/// None is -1, so the five real sound types run from 0 and qty equals 5.
/// </summary>
public enum eCarSoundType
{
	None = -1,
	FourCylTurbo = 0,
	V8Muscle,
	V6TwinTurbo,
	EuroSport,
	V12Supercar,
	qty
}
