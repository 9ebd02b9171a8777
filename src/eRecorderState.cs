/// <summary>
/// this enum is used for Replay Recorder
/// </summary>
public enum eRecorderState
{
	state_none = 0,
	state_recording,
	state_playing,
	state_paused,
	state_qty,
}
