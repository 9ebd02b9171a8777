/// <summary>
/// this enum is used for conditions
/// </summary>
public enum eTouchArea
{
	toucharea_pause = 0,
	toucharea_gaspedal,

	toucharea_qty
}
