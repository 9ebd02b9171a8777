/*
 * Steps of vehicle selection, ending in None for no step; the enum is serializable.
 */
using System;
[Serializable]
public enum eVehicleSelectionState
{
	VehicleSelection = 0,
	StageSelection,
	WheelSelection,
	WindowTintSelection,
	SpoilerSelection,
	CameraShots,
	None
}
