/// <summary>
/// this enum is used for differentiating steering Sensitivity
/// </summary>
public enum eSensitivitySettings
{
	min = 0,
	low,
	medium,
	high,
	max,
	qty
}
