using UnityEngine;
/// <summary>
/// this enum is used for designing difficulty type
/// </summary>
public enum eRoadDifficulty
{
	detail_difficulty_easy = 0,
	detail_difficulty_medium,
	detail_difficulty_hard,
	detail_difficulty_extreme,

	qty
}
