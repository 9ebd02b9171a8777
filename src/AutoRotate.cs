using UnityEngine;

/// <summary>
/// Spins its object about its x axis by m_rotationSpeed turns a frame, as a wheel rolls.
/// </summary>
public class AutoRotate : MonoBehaviour
{
	public float m_rotationSpeed = 0f;

	void Update()
	{
		Vector3 angles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3((angles.x + m_rotationSpeed * 360f) % 360f, angles.y, angles.z);
	}
}
