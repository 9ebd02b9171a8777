/// <summary>
/// Gas input as throttle or pedal; qty counts the two options.
/// </summary>
public enum eControlType
{
	throttle = 0,
	pedal,
	qty
}
