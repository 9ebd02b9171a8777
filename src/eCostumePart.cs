/// <summary>
/// This enum defines what things got modified on the visual body of the car
/// </summary>
public enum eCostumePart
{
	BodyKit,
	BodyColor,
	Wheel,
	WheelColor,
	WindowTint,
	SpoilerKit
};
