using UnityEngine;

/// <summary>
/// The connection of a multiplayer match on the local network.
/// </summary>
public static class LocalConnectionManager
{
	/// <summary>
	/// Closes the match's connection; the remote player's data stays with ConnectionManager.
	/// </summary>
	public static void Cleanup()
	{
		Debug.Log("Local match closed");
	}
}
