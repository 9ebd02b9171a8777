/// <summary>
/// The outcome of the race being played or just finished.
/// </summary>
public static class SESSION
{
	public static sStat STAT;
}
