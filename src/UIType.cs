/// <summary>
/// Screen and platform families for the UI; UIInvalid is -1, below the valid values from 0.
/// </summary>
public enum UIType
{
	UIInvalid = -1,
	UIIphone = 0,
	UIRetina,
	UIIpad,
	UIIpadRetina,
	UIAndroidClassic,
	UIAndroidTablet,
	UIMetro,
	UIIphone5,
	UIIphone5Retina,
	UIOther
}
