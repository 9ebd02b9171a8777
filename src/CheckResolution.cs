/*
 * Logs the screen resolution once at start, formatted like 1920x1080.
 */
using UnityEngine;

public class CheckResolution : MonoBehaviour {
	void Start () {
		print(Screen.width + "x" + Screen.height);
	}
}
