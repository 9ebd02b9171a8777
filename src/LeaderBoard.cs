using System;
/// <summary>
/// Enum Type for leaderboard
/// </summary>

public enum eLBType
{
	local = 0,
	online,
	qty
}

/// <summary>
/// Serializable: stored values are 0..2, so reordering changes saved meaning. None is last, not 0.
/// </summary>
[Serializable]
public enum eLeaderboardState
{
	LocalLB = 0,
	WorldLB,
	None
};
