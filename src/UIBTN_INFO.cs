using UnityEngine;

/// <summary>
/// Button data used to manage multi-touch
/// </summary>
[System.Serializable]
public struct UIBTN_INFO
{
	public UIStateToggleBtn element;
	public UIProgressBar pbelement;
	public Vector3 defaultPos;   
	public Rect buttonRect;
}
