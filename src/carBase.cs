using UnityEngine;

/// <summary>
/// A car on the track: who drives it, its sounds, and where it is on the track. The race's physics
/// are not here: the car's place, heading and velocity are given to it.
/// </summary>
public class carBase : MonoBehaviour
{
	public eCarDriver m_driver = eCarDriver.ai;
	public CarSoundController carSounds = null;

	protected virtual void Awake()
	{
		if (GetComponent<Rigidbody>() == null)
		{
			gameObject.AddComponent<Rigidbody>();
		}
		carSounds = gameObject.AddComponent<CarSoundController>();
		carSounds.Init(eCarSoundType.V8Muscle, false);
	}

	/// <summary>
	/// How far along the track the car is, 0 to 1: its place on the line from the track's north-west
	/// corner (locator_nw) to its south-east one (locator_se).
	/// </summary>
	public float GetTrackProgress()
	{
		GameObject nw = GameObject.Find("locator_nw");
		GameObject se = GameObject.Find("locator_se");
		if (nw == null || se == null)
		{
			return 0f;
		}
		Vector3 track = se.transform.position - nw.transform.position;
		float progress = Vector3.Dot(transform.position - nw.transform.position, track) / track.sqrMagnitude;
		return Mathf.Clamp01(progress);
	}
}
