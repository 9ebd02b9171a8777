using UnityEngine;

/// <summary>
/// Enum Type for MMRoomCreator ( When creating a room you can select the type of MMRoom)
/// </summary>
public enum eMMState
{
	host = 0,///< the room is host, player create
	join,///< the room is join type
	none,///< idle device
	qty
}

/// <summary>
/// Enum Type for MMRoom ( Depends on the server you can get a type of result )
/// </summary>
public enum eMMType
{
	local = 0,///< local result list
	online,///< online result list
	qty
}
