/// <summary>
/// Five opacity steps, min 0 to max 4; qty equals 5.
/// </summary>
public enum eOpacitySettings
{
	min = 0,
	low,
	medium,
	high,
	max,
	qty
}
