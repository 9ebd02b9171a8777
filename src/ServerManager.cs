/*
 * Each request runs as its own coroutine, so several can be in flight at once. m_jobCount gives
 * each request a job id in the order the requests start. The callback gets the response once the
 * request ends, whether it failed or not.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the game's data to its server (CONST.SERVER_URL) and hands the answer, or its error, to
/// the caller's callback.
/// </summary>
public class ServerManager : MonoBehaviour
{
	public static ServerManager INSTANCE = null;

	private int m_jobCount = 0;

	void Awake()
	{
		INSTANCE = this;
	}

	public void UpdateLeaderBoard(string data, ServerCallback callback)
	{
		StartCoroutine(Send("leaderboard", data, callback));
	}

	public void UpdateEmail(string data, ServerCallback callback)
	{
		StartCoroutine(Send("email", data, callback));
	}

	private IEnumerator Send(string service, string data, ServerCallback callback)
	{
		sServerResponse response = new sServerResponse();
		response.m_jobId = ++m_jobCount;
		response.m_callBack = callback;
		response.m_startTime = Time.time;
		// EscapeDataString keeps characters such as spaces or & inside the single data parameter.
		response.m_resuestedWWW = new WWW(CONST.SERVER_URL + "/" + service + "?data=" + Uri.EscapeDataString(data));
		yield return response.m_resuestedWWW;
		response.m_endTime = Time.time;
		// Measured in Time.time, so the game's time scale affects this duration.
		response.m_responseTime = response.m_endTime - response.m_startTime;
		if (response.m_resuestedWWW.error != null)
		{
			Debug.Log("Server " + service + ": " + response.m_resuestedWWW.error);
		}
		// Runs on error too, so callers must check the response's WWW error themselves.
		if (callback != null)
		{
			callback(response);
		}
	}
}
