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
/// The player's results, kept in PlayerPrefs under the eScoreKey names: the best score of each
/// track, the career total they add up to, and the events won.
/// </summary>
public static class SCORE
{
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
