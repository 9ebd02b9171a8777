/// <summary>
/// Device performance tiers, grouped by platform for Android, Metro, WP8 and Mac; None is -1, so
/// SlowDevice starts at 0.
/// </summary>
public enum eDeviceClass
{
	None = -1,
	SlowDevice,
	MediumDevice,
	MediumDevice_Large,
	FastDevice,
	UltraDevice,
	UltraDevice_Large,
	AndroidSlowDevice,
	AndroidSlowLargeDevice,
	AndroidMediDevice,
	AndroidMediLargeDevice,
	AndroidFastDevice,
	AndroidFastLargeDevice,
	MetroDevice,
	MetroRTDevice,
	WP8HighDevice,
	WP8LowDevice,
	MacOSDevice,
	qty
}
