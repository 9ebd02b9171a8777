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
