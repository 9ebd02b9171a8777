/// <summary>
/// This enum is used in Replay Data processing
/// </summary>
public enum eReplayType
{
	None = -1,
	Leader,//This mode is used to record only results
	Follower,//This mode is used to Replay prevoius results
	qty//Totals of enum type
}
