/// <summary>
/// Button visual states: Normal, Hover, or None as the last value.
/// </summary>
public enum eButtonState
{
	Normal = 0,
	Hover,
	None
}
