using UnityEngine;

/// <summary>
/// What the device class allows: tracks come in a low-resolution, a normal and a large variant.
/// </summary>
public static class QUALITY_SPECS
{
	/// <summary>
	/// The glow copy behind the texts is left out on slow devices.
	/// </summary>
	public static bool HasIngameGlow()
	{
		return CONST.DEVICE_CLASS != eDeviceClass.AndroidSlowDevice;
	}

	/// <summary>
	/// Race videos (Kamcord) are not recorded on this build's devices.
	/// </summary>
	public static bool HasKamcord()
	{
		return false;
	}

	/// <summary>
	/// Slow devices move the race's map every other frame, from the half-size map pictures.
	/// </summary>
	public static int GetCurrentMaskMapFrameSkip()
	{
		return CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice ? 2 : 1;
	}

	public static bool HasMaskMapFullSize()
	{
		return CONST.DEVICE_CLASS != eDeviceClass.AndroidSlowDevice;
	}

	public static FilterMode GetFontFilterMode()
	{
		return CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice ? FilterMode.Point : FilterMode.Bilinear;
	}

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
