/*
 * Plain data types: upgrade and drive-type enums, a race score record, and a struct pairing a WWW
 * request with its callback and timings.
 */
using UnityEngine;

public enum eVehicleUpgradeState
{
	TuningUpgrade,
	EngineUpgrade,
	DriveTrainUpgrade,
	HandlingUpgrade,
	None
}

public enum eWheelDrive{
	wheeldrive_all,
	wheeldrive_rear,
	/// <summary>
	/// Members are numbered from zero, so wheeldrive_qty equals 2, the count of drive types above
	/// it.
	/// </summary>
	wheeldrive_qty
}

public struct sRecords
{
	public long	RACE_RESULT;
	public int	TIME_BONUS;
	public int	DMG_PENALTY;
	public long	TOTAL_SCORE;
	public int GAIN;
}

public struct sServerResponse{
	public WWW				m_resuestedWWW;
	public ServerCallback	m_callBack;
	public float 			m_startTime;
	public float			m_endTime;
	public float			m_responseTime;
	public int 				m_jobId;
}
