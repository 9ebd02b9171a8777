/// <summary>
/// Throttle direction: None, Acceleration or Reverse; qty counts the three.
/// </summary>
public enum eThrottleState
{
	None = 0,
	Acceleration,
	Reverse,
	qty
};
