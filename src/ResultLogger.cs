using UnityEngine;

/// <summary>
/// Writes the results that services send back to the log.
/// </summary>
public static class ResultLogger
{
	public static void logObject(object obj)
	{
		Debug.Log(obj == null ? "null" : obj.ToString());
	}
}
