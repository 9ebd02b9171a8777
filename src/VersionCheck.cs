using System.Collections;
using UnityEngine;

/// <summary>
/// Asks the game's server for the latest version of the game and says when it is newer than this
/// one. Without an answer it stays quiet.
/// </summary>
public class VersionCheck : MonoBehaviour
{
	public const string APP_VERSION = "1.0";

	private static VersionCheck INSTANCE = null;

	public static VersionCheck GetInstance()
	{
		return INSTANCE;
	}

	public static void CreateVersionCheck()
	{
		GameObject go = new GameObject("VersionCheck");
		DontDestroyOnLoad(go);
		go.AddComponent<VersionCheck>().UpdateVersionCheck();
	}

	void Awake()
	{
		INSTANCE = this;
	}

	public void UpdateVersionCheck()
	{
		StartCoroutine(Check());
	}

	private IEnumerator Check()
	{
		WWW www = new WWW(CONST.SERVER_URL + "/version");
		yield return www;
		if (www.error == null)
		{
			string latest = www.text.Trim();
			System.Version latestVersion;
			if (System.Version.TryParse(latest, out latestVersion) && latestVersion > System.Version.Parse(APP_VERSION))
			{
				Debug.Log("A new version of the game is out: " + latest + " (this is " + APP_VERSION + ")");
			}
		}
	}
}
