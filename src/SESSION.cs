/// <summary>
/// The outcome of the race being played or just finished: its record and stats, whether it still
/// waits to be credited (VALID), and whether it ended on the clock.
/// </summary>
public static class SESSION
{
	public static sRecords RECORD;
	public static sStat STAT;
	public static bool VALID = false;
	public static bool IS_TIME_UP = false;
}
