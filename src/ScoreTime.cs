/*
 * Serializable pair of a score and a time, held as a long and a float.
 */
using UnityEngine;
[System.Serializable]
public struct ScoreTime
{
	public long score;
	public float time;
}
