/// <summary>
/// The tracks of the game: the twelve race tracks, then the parking mission.
/// </summary>
public static class TRACKS
{
	public static int GetNbTracks()
	{
		return (int)eTrack.parking;
	}
}
