using UnityEngine;

/// <summary>
/// The tracks of the game: the twelve race tracks in the order they unlock, then the parking
/// mission. The scene track_N holds the track (eTrack)(N - 1).
/// </summary>
public static class TRACKS
{
	private const string KEY_TRACK_UNLOCKED = "track_unlocked_";
	private const string KEY_UNLOCKED_TRACK_INDEX = "track_unlocked_index";

	private static eTrack[] m_unlockOrder = new eTrack[]
	{
		eTrack.canyon1, eTrack.sanfrancisco1, eTrack.japan1, eTrack.alps1,
		eTrack.canyon2, eTrack.sanfrancisco2, eTrack.japan2, eTrack.alps2,
		eTrack.canyon3, eTrack.sanfrancisco3, eTrack.japan3, eTrack.alps3,
		eTrack.parking
	};

	private static string[] m_names = new string[]
	{
		"Canyon 2, USA", "San Francisco 2, USA", "Japan 2, Japan", "San Francisco 3, USA", "Alps 2, Switzerland",
		"Alps 1, Switzerland", "Canyon 3, USA", "Alps 3, Switzerland", "Japan 1, Japan", "San Francisco 1, USA",
		"Japan 3, Japan", "Canyon 1, USA", "Parking, USA"
	};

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

	public static eTrack GetTrackUnlockOrder(int index)
	{
		return m_unlockOrder[index];
	}

	public static int GetTrackOrderIndex(eTrack track)
	{
		return System.Array.IndexOf(m_unlockOrder, track);
	}

	/// <summary>
	/// The track of the race being played.
	/// </summary>
	public static eTrack GetCurrentTrack()
	{
		return CONST.TRACK_TYPE;
	}

	public static int GetCurrentTrackIndex()
	{
		return GetTrackOrderIndex(GetCurrentTrack());
	}

	/// <summary>
	/// N of the loaded scene track_N (its quality suffix aside); 0 outside a track.
	/// </summary>
	public static int GetCurrentNumberInTrackName()
	{
		string[] parts = Application.loadedLevelName.Split('_');
		int number;
		return parts.Length > 1 && parts[0] == "track" && int.TryParse(parts[1], out number) ? number : 0;
	}

	/// <summary>
	/// "Name, country".
	/// </summary>
	public static string GetTrackName(eTrack track, bool upperCase)
	{
		return upperCase ? m_names[(int)track].ToUpper() : m_names[(int)track];
	}

	/// <summary>
	/// The achievements the race just played earned on its track: a bronze, silver and gold score,
	/// no time off the track and no damage.
	/// </summary>
	public static int GetTrackAchievement(eTrack track)
	{
		long total = SESSION.RECORD.TOTAL_SCORE;
		int count = total >= CONST.BRONZE_CUP_PTS ? 1 : 0;
		count += total >= CONST.SILVER_CUP_PTS ? 1 : 0;
		count += total >= CONST.GOLDEN_CUP_PTS ? 1 : 0;
		count += SESSION.STAT.OFF_TRACK == 0 ? 1 : 0;
		count += SESSION.STAT.VEHCLE_DMG == 0 ? 1 : 0;
		return count;
	}

	/// <summary>
	/// By unlock order; the first track is open from the start.
	/// </summary>
	public static bool IsTrackLocked(int index)
	{
		return index > 0 && PlayerPrefsExt.GetInt(KEY_TRACK_UNLOCKED + index, 0) == 0;
	}

	/// <summary>
	/// The race tracks unlock through the career; the parking mission does not.
	/// </summary>
	public static bool IsUnlockable(int index)
	{
		return index < GetNbTracks();
	}

	/// <summary>
	/// Every track but the first locked again, as on a fresh install.
	/// </summary>
	public static void SetFreshProfile()
	{
		for (int index = 1; index < m_unlockOrder.Length; index++)
		{
			PlayerPrefsExt.SetInt(KEY_TRACK_UNLOCKED + index, 0);
		}
		SetUnlockedTrackIndex(0);
	}

	public static void UnlockTrack(int index)
	{
		PlayerPrefsExt.SetInt(KEY_TRACK_UNLOCKED + index, 1);
	}

	/// <summary>
	/// The newest track unlocked, which the course selection shows first.
	/// </summary>
	public static void SetUnlockedTrackIndex(int index)
	{
		PlayerPrefsExt.SetInt(KEY_UNLOCKED_TRACK_INDEX, index);
	}
}
