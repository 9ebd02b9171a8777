/// <summary>
/// States an AI car moves through; state_qty equals 6, the count of states before it.
/// </summary>
public enum eAIState
{
	state_none,
	state_replaying,
	state_replaystuck,
	state_replaying_evade,
	state_morphreplay,
	state_end,

	state_qty,
}

public enum eAIStuckState
{
	None,
	FindPath,
	
	qty,
}
