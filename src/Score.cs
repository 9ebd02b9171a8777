using System;


/// <summary>
/// Implicit values 0..6. qty (7) counts score fields, so new keys go before qty and after existing
/// ones.
/// </summary>
public enum eScoreKey
{
	medal = 0,
	highscore,
	bestcombo,
	careertotal,
	eventwon,
	careertime,
	upgrade_unlock,

	qty
}

/// <summary>
/// Serializable: values 0..2 may be stored, so keep the order. They line up with
/// eServerResuestFor's score, combo and career.
/// </summary>
[Serializable]
public enum eScoreType
{
	score = 0,
	combo,
	career,
	qty


}

/// <summary>
/// The player's results, kept in PlayerPrefs under the eScoreKey names: the medal, best score and
/// upgrade unlocks of each track, the career total the best scores add up to, and the events won;
/// and the scores sent to the leaderboards.
/// </summary>
public static class SCORE
{
	public static eMedal GetMedalByTrack(eTrack track)
	{
		return (eMedal)PlayerPrefsExt.GetInt(eScoreKey.medal + "_" + track, (int)eMedal.none);
	}

	/// <summary>
	/// A medal won stays: a lesser one does not replace it.
	/// </summary>
	public static void SetMedalByTrack(eTrack track, eMedal medal)
	{
		if (medal > GetMedalByTrack(track))
		{
			PlayerPrefsExt.SetInt(eScoreKey.medal + "_" + track, (int)medal);
		}
	}

	public static long GetBestScoreByTrack(eTrack track)
	{
		return long.Parse(PlayerPrefsExt.GetString(eScoreKey.highscore + "_" + track, "0"));
	}

	public static void SetBestScoreByTrack(eTrack track, long score)
	{
		if (score > GetBestScoreByTrack(track))
		{
			PlayerPrefsExt.SetString(eScoreKey.highscore + "_" + track, score.ToString());
		}
	}

	/// <summary>
	/// 1 once the upgrade of that medal on that track was given.
	/// </summary>
	public static int GetUpgradeUnlockByTrack(eTrack track, eMedal medal)
	{
		return PlayerPrefsExt.GetInt(eScoreKey.upgrade_unlock + "_" + track + "_" + medal, 0);
	}

	public static void SetUpgradeUnlockByTrack(eTrack track, eMedal medal)
	{
		PlayerPrefsExt.SetInt(eScoreKey.upgrade_unlock + "_" + track + "_" + medal, 1);
	}

	/// <summary>
	/// A share reward: some cash from 0 up to the range.
	/// </summary>
	public static int GenerteRewardAmount(int range)
	{
		return UnityEngine.Random.Range(0, range);
	}

	/// <summary>
	/// The race's record adds up: its total is the result plus the time bonus less the damage
	/// penalty, and not below zero.
	/// </summary>
	public static bool IsValidScore
	{
		get
		{
			sRecords record = SESSION.RECORD;
			return record.TOTAL_SCORE >= 0 && record.TOTAL_SCORE == record.RACE_RESULT + record.TIME_BONUS - System.Math.Abs(record.DMG_PENALTY);
		}
	}

	/// <summary>
	/// Keeps the best local leaderboard entry: the race's total on its track, or the career total.
	/// </summary>
	public static void SaveLocalScore(string playerName, int trackIndex, bool isTrackScore)
	{
		string key = isTrackScore ? "local_score_" + trackIndex : "local_score_career";
		long score = isTrackScore ? SESSION.RECORD.TOTAL_SCORE : CareerTotal;
		string[] entry = PlayerPrefsExt.GetString(key, "|0").Split('|');
		if (score >= long.Parse(entry[1]))
		{
			PlayerPrefsExt.SetString(key, playerName + "|" + score);
		}
	}

	/// <summary>
	/// The leaderboard's data for a track: install id, name, track number, score, best combo and
	/// their hash, separated by '#'.
	/// </summary>
	public static string FormattedPostDataForTrack(string playerName, int trackNumber)
	{
		return PostData(playerName, trackNumber + "#" + SESSION.RECORD.TOTAL_SCORE + "#" + SESSION.STAT.BEST_COMBO);
	}

	public static string FormattedPostDataForCareer(string playerName)
	{
		return PostData(playerName, "career#" + CareerTotal);
	}

	private static string PostData(string playerName, string scores)
	{
		string uuid = GameUtil.GetUUID();
		string data = uuid + "#" + playerName.Replace("#", "") + "#" + scores;
		return data + "#" + Encription.Md5Sum(data + KEYS.SERVER_HASH_KEY);
	}

	/// <summary>
	/// The best scores of all tracks added up.
	/// </summary>
	public static long CareerTotal
	{
		get
		{
			long total = 0;
			for (eTrack track = 0; track < eTrack.qty; track++)
			{
				total += long.Parse(PlayerPrefsExt.GetString(eScoreKey.highscore + "_" + track, "0"));
			}
			return total;
		}
	}

	public static int EventWon
	{
		get { return PlayerPrefsExt.GetInt(eScoreKey.eventwon.ToString(), 0); }
		set { PlayerPrefsExt.SetInt(eScoreKey.eventwon.ToString(), value); }
	}
}
