/// <summary>
/// Car stages; stage_current at -1 sits before stage_default at 0, stage_qty is 4.
/// </summary>
public enum eCarStage
{
	stage_current = -1,

	stage_default = 0,
	stage_1,
	stage_2,
	stage_3,

	stage_qty
}
