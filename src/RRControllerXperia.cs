/*
 * Drives the game from the slide-out gamepad of specific phones, using Unity key codes for the
 * pad's buttons. The constructor decides once whether the device qualifies and captures the
 * activity's configuration. Update reads that configuration's navigationHidden field every frame
 * to tell whether the pad is open. It switches RRInput to or away from this controller on each
 * change and fires menu callbacks on key release while the pad is open, and it handles the back
 * key on every device.
 */
using System;
using UnityEngine;

public class RRControllerXperia : RRControllerBase
{
	/// <summary>
	/// Set only by Update, and it gates IsAvailable and HasActivity.
	/// </summary>
	private bool mKeypadVisible;

	private int mSonyEricssonDevice;

	private AndroidJavaObject mCurrentConfig;

	private bool mFocusState = true;

	private AndroidJavaObject mActivity;

	private KeyCode[] mKeyCodeMap = new KeyCode[(int)RRInput.eKey.Qty];

	public RRControllerXperia()
	{
		for (int i = 0; i < mKeyCodeMap.Length; i++)
		{
			mKeyCodeMap[i] = KeyCode.None;
		}
		// && binds tighter than ||, so a model containing Z1i qualifies on its own, while R800
		// also needs Sony Ericsson in the name. The result is also stored in PlayerPrefsExt under
		// SonyEricssonDevice.
		if (SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
		{
			PlayerPrefsExt.SetInt("SonyEricssonDevice", 1);
			mSonyEricssonDevice = 1;
			Debug.Log("This is SonyEricssonDevice!");
		}
		else
		{
			PlayerPrefsExt.SetInt("SonyEricssonDevice", 0);
			mSonyEricssonDevice = 0;
		}
		// The using block disposes only the class wrapper; the activity and configuration objects
		// are kept for Update.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			mCurrentConfig = mActivity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
		}
		mFocusState = mActivity.Call<bool>("hasWindowFocus");
		Debug.Log("Secondary touch: " + AndroidInput.secondaryTouchEnabled + " Width: " + AndroidInput.secondaryTouchWidth + " Height: " + AndroidInput.secondaryTouchHeight);
		// All fourteen indices 0-13 are bound here, so the None checks in the query methods matter
		// only for entries beyond 13.
		mKeyCodeMap[0] = KeyCode.JoystickButton0;
		mKeyCodeMap[1] = KeyCode.JoystickButton3;
		mKeyCodeMap[2] = KeyCode.JoystickButton1;
		mKeyCodeMap[3] = KeyCode.JoystickButton2;
		mKeyCodeMap[4] = KeyCode.Return;
		mKeyCodeMap[5] = KeyCode.Pause;
		mKeyCodeMap[6] = KeyCode.LeftShift;
		mKeyCodeMap[7] = KeyCode.RightShift;
		mKeyCodeMap[8] = KeyCode.UpArrow;
		mKeyCodeMap[9] = KeyCode.DownArrow;
		mKeyCodeMap[10] = KeyCode.LeftArrow;
		mKeyCodeMap[11] = KeyCode.RightArrow;
		mKeyCodeMap[12] = KeyCode.Menu;
		mKeyCodeMap[13] = KeyCode.Escape;
	}

	public override string Name()
	{
		return Type().ToString();
	}

	public override bool IsAvailable()
	{
		return mKeypadVisible;
	}

	public override bool IsUIDependant()
	{
		return false;
	}

	public override eControllerType Type()
	{
		return eControllerType.Xperia;
	}

	public override bool GetKey(RRInput.eKey nKey)
	{
		if (mKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKey(mKeyCodeMap[(int)nKey]);
	}

	public override bool GetKeyDown(RRInput.eKey nKey)
	{
		if (mKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKeyDown(mKeyCodeMap[(int)nKey]);
	}

	public override bool GetKeyUp(RRInput.eKey nKey)
	{
		if (mKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKeyUp(mKeyCodeMap[(int)nKey]);
	}

	public override bool HasActivity()
	{
		return Input.anyKey && mKeypadVisible;
	}

	public override bool HasKeyActivity()
	{
		return Input.anyKey;
	}

	public override void Update()
	{
		// Runs before the device check so the back key works on every device.
		if (GetKeyUp(RRInput.eKey.Action13))
		{
			OnDeviceBack();
		}
		if (mSonyEricssonDevice == 0)
		{
			return;
		}
		if (mActivity == null)
		{
			return;
		}
		int navigationHidden = 0;
		if (mSonyEricssonDevice == 1)
		{
			navigationHidden = mCurrentConfig.Get<int>("navigationHidden");
		}
		else
		{
			return;
		}
		// A value of 1 activates this controller once per opening, and 2 deactivates it once per
		// closing. A value of 0 or any other value just clears the flag without calling OnInactive
		// or SetAnotherController.
		if (navigationHidden == 1)
		{
			if (!mKeypadVisible)
			{
				RRInput.Instance.SetController(eControllerType.Xperia);
				OnActive();
				Debug.Log("Activating " + Type().ToString());
			}
			mKeypadVisible = true;
		}
		else if (navigationHidden == 2)
		{
			if (mKeypadVisible)
			{
				OnInactive();
				RRInput.Instance.SetAnotherController(eControllerType.Xperia);
				Debug.Log("DeActivating " + Type().ToString());
			}
			mKeypadVisible = false;
		}
		else if (navigationHidden == 0)
		{
			mKeypadVisible = false;
		}
		else
		{
			mKeypadVisible = false;
		}
		if (!mKeypadVisible)
		{
			return;
		}
		// These fire on release and independently, so several can fire in one frame.
		if (GetKeyUp(RRInput.eKey.Action10))
		{
			OnNavigationChange(RRInput.eInputNavigation.Left);
		}
		if (GetKeyUp(RRInput.eKey.Action11))
		{
			OnNavigationChange(RRInput.eInputNavigation.Right);
		}
		if (GetKeyUp(RRInput.eKey.Action8))
		{
			OnNavigationChange(RRInput.eInputNavigation.Up);
		}
		if (GetKeyUp(RRInput.eKey.Action9))
		{
			OnNavigationChange(RRInput.eInputNavigation.Down);
		}
		if (GetKeyUp(RRInput.eKey.Action0))
		{
			OnOk();
		}
		if (GetKeyUp(RRInput.eKey.Action1))
		{
			OnCancel();
		}
		if (GetKeyUp(RRInput.eKey.Action4))
		{
			OnStart();
		}
		if (GetKeyUp(RRInput.eKey.Action5))
		{
			OnSelect();
		}
		if (GetKeyUp(RRInput.eKey.Action12))
		{
			OnDeviceMenu();
		}
	}

	/// <summary>
	/// Sets Unity's global time scale, which slows or stops everything driven by scaled time.
	/// </summary>
	private void AdjustTimeScale(float timeScale)
	{
		Time.timeScale = timeScale;
	}
}
