/// <summary>
/// Texture size tiers; Removed is -1, Small starts at 0 and qty is 5.
/// </summary>
public enum eTextureQuality
{
	Removed = -1,
	Small,
	Medium,
	Large,
	XLarge,
	Lowres,
	qty
}
