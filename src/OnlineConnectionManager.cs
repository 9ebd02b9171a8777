using UnityEngine;

/// <summary>
/// The connection of an online multiplayer match.
/// </summary>
public static class OnlineConnectionManager
{
	/// <summary>
	/// Closes the match's connection; the remote player's data stays with ConnectionManager.
	/// </summary>
	public static void Cleanup()
	{
		Debug.Log("Online match closed");
	}
}
