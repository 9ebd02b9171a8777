/// <summary>
/// The achievements done on each track, five at most. Kept in PlayerPrefs.
/// </summary>
public static class ACHIEVEMENT
{
	public const string KEY_ACHIEVEMENT = "achievement_";

	public static int GetAchievementCount(eTrack track)
	{
		return PlayerPrefsExt.GetInt(KEY_ACHIEVEMENT + track, 0);
	}

	/// <summary>
	/// Achievements done stay done: a race with fewer does not lower the count.
	/// </summary>
	public static void UpdateAchievement(eTrack track, int achievement)
	{
		if (achievement > GetAchievementCount(track))
		{
			PlayerPrefsExt.SetInt(KEY_ACHIEVEMENT + track, achievement);
		}
	}
}
