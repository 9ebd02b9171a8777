/// <summary>
/// Fade direction, In or Out, or None when no fade is set.
/// </summary>
public enum eFadeState
{
	None = 0,
	In,
	Out,
	qty
};
