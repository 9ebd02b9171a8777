/// <summary>
/// this enum specifies alphaMultiply value for UI
/// </summary>
public enum OpacityLevel
{
	LOW = 0,
	MED,
	HIGH,
	MAX,
	TOTAL_OPACITY
}
