/*
 * Plain struct of one race's figures: win flag, opponent score, time, damage, combo, speed, drift,
 * off-track and loss counts.
 */
using System.Security.Cryptography;
using UnityEngine;

public struct sStat
{
	public bool PLAYER_WON;
	public long OPPONENT_SCORE;
	public float TIME_LEFT;
	public int VEHCLE_DMG;
	public long BEST_COMBO;
	public int TOP_SPEED;
	public int LONGEST_DRIFT;
	public int OFF_TRACK;
	public float TOTAL_DRIFT_LEN;
	public float PLAY_TIME;
	public float RACE_TIME;
	public int TIMES_LOST;
}
