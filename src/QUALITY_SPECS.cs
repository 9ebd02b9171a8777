/// <summary>
/// What the device class allows: tracks come in a low-resolution, a normal and a large variant.
/// </summary>
public static class QUALITY_SPECS
{
	public static string GetTrackQualitySuffix()
	{
		switch (CONST.DEVICE_CLASS)
		{
			case eDeviceClass.AndroidSlowDevice:
				return "_lowres";
			case eDeviceClass.AndroidMediLargeDevice:
				return "_large";
			default:
				return string.Empty;
		}
	}
}
