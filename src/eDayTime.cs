/// <summary>
/// this enum is used for specifying time of race
/// </summary>
public enum eDayTime
{
	race_time_morning = 0,
	race_time_dawn,
	race_time_dusk,
	race_time_night,

	qty
}
