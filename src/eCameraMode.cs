/// <summary>
/// Camera positions Low to High; None at -1 lies outside them and qty is 4.
/// </summary>
public enum eCameraMode
{
	None = -1,
	Low = 0,
	Hood,
	Normal,
	High,
	qty
}
