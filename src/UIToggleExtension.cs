using UnityEngine;

/// <summary>
/// Shows the pad focus on a state toggle button: SetHover marks it, SetNormal clears the mark.
/// </summary>
public class UIToggleExtension : MonoBehaviour
{
	public bool isHovered = false;

	public void SetHover()
	{
		isHovered = true;
	}

	public void SetNormal()
	{
		isHovered = false;
	}
}
