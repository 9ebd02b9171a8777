/// <summary>
/// pedal state
/// </summary>
public enum ePedalState
{
	None = 0,
	Accel,
	Reverse,
	qty
};
