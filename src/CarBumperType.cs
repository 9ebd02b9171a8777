using UnityEngine;
#region GENERAL TYPE DEFINATIONS

/// <summary>
/// this enum is used for CarBumper States
/// </summary>
public enum eBumperState
{
	None = 0,
	DamagedLeft,
	DamagedRight,
	BrokenDelay,
	Broken,
	Qty
};

/// <summary>
/// this enum is used for CarBumper types
/// </summary>
public enum eCarBumper
{
	bumper_front = 0,
	bumper_rear,
	bumper_qrt,
};

/// <summary>
/// this enum is used for Bumbpersnodes
/// </summary>
public enum eCarBumperNode
{
	bumpernode_fl = 0,
	bumpernode_fr,
	bumpernode_rl,
	bumpernode_rr,
	bumpernode_qty,
};

/// <summary>
/// this enum is used for carDamageSoundType
/// </summary>
public enum eCarDamageSound
{
	Barrier = 0,
	Car,
	Cone,
	HayStack,
	ScrapeBarrier,

	qty

}
#endregion
