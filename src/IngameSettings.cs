/// <summary>
/// Serializable bundle of the in-race steering, gas, camera, opacity and HUD choices, each kept as
/// its own enum.
/// </summary>
[System.Serializable]
public struct IngameSettings
{	
	public eSteeringType steeringType;
	public eControlType controlType;

	public eSensitivitySettings sensitivity;
	public eCameraMode camera;
	public eActiveState cameraStabilization;
	public eThrottleStyle throttleStyle;
	public eOpacitySettings opacity;
	public eHUDLayout handedness;
}
