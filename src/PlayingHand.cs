/// <summary>
/// enum specifics layout type for UI
/// </summary>
public enum PlayingHand
{
	RightHanded = 0,
	LeftHanded
}
