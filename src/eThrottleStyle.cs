/// <summary>
/// this enum is used for differentiating throttle Style
/// </summary>
public enum eThrottleStyle
{
	style_a = 0,
	style_b,
	qty
}
