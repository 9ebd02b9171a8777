/// <summary>
/// The tracks of the game: the twelve race tracks, then the parking mission.
/// </summary>
public static class TRACKS
{
	private const string KEY_TRACK_UNLOCKED = "track_unlocked_";

	public static int GetNbTracks()
	{
		return (int)eTrack.parking;
	}

	/// <summary>
	/// The tracks the game's progress counts: the race tracks.
	/// </summary>
	public static int GetProgressTotal()
	{
		return GetNbTracks();
	}

	/// <summary>
	/// By unlock order; the first track is open from the start.
	/// </summary>
	public static bool IsTrackLocked(int index)
	{
		return index > 0 && PlayerPrefsExt.GetInt(KEY_TRACK_UNLOCKED + index, 0) == 0;
	}
}
