using UnityEngine;

/// <summary>
/// Reports a slider's drags by name to ScriptTocall, with the slider's value: CallbackOnBegan when
/// a drag begins and CallbackOnRelease when it ends. The pad moves the slider by
/// ChangeSliderValueBy, which reports like a drag.
/// </summary>
public class UISliderExtention : MonoBehaviour
{
	public UISlider Slider;
	public MonoBehaviour ScriptTocall;
	public string CallbackOnBegan = string.Empty;
	public string CallbackOnRelease = string.Empty;

	void Awake()
	{
		if (Slider == null)
		{
			Slider = GetComponent<UISlider>();
		}
		Slider.delOnPress += OnBegan;
		Slider.delOnRelease += OnRelease;
	}

	public void ChangeSliderValueBy(float delta)
	{
		OnBegan(Slider);
		Slider.Value = Mathf.Clamp01(Slider.Value + delta);
		OnRelease(Slider);
	}

	private void OnBegan(UISlider slider)
	{
		if (ScriptTocall != null && CallbackOnBegan != string.Empty)
		{
			ScriptTocall.SendMessage(CallbackOnBegan, slider.Value, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnRelease(UISlider slider)
	{
		if (ScriptTocall != null && CallbackOnRelease != string.Empty)
		{
			ScriptTocall.SendMessage(CallbackOnRelease, slider.Value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
