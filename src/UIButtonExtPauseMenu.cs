/// <summary>
/// The pause menu's state-cycling button; a tap cycles it only while touchEnable is set, while the
/// pad's NextItem always does.
/// </summary>
public class UIButtonExtPauseMenu : UIButtonGesture
{
	public bool touchEnable = true;

	protected override void OnTap()
	{
		if (touchEnable)
		{
			NextItem();
		}
	}
}
