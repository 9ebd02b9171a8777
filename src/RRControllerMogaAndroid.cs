/*
 * Reads a MOGA gamepad through its Android plugin and exposes it through the controller base's
 * key, axis and activity queries. Each Update first checks the Android activity's window focus.
 * PollMogaInput then reads connection state, buttons and sticks, folds stick deflection into the
 * d-pad, and feeds every button through ProcessInput, which keeps a per-button press state in
 * mInputList. GetKey, GetKeyDown and GetKeyUp only read that state, so they reflect the last poll.
 * Menu callbacks fire from Update on button release, and only while the pad reports connected.
 */
using System;
using UnityEngine;

public class RRControllerMogaAndroid : RRControllerBase
{
	/// <summary>
	/// These are the values the plugin returns, and ACTION_DOWN means pressed. Several names share
	/// 0 and 1, so the same number reads as down, false or disconnected depending on the call.
	/// </summary>
	private class Controller
	{
		public const int ACTION_DOWN = 0;

		public const int ACTION_UP = 1;

		public const int ACTION_FALSE = 0;

		public const int ACTION_TRUE = 1;

		public const int ACTION_DISCONNECTED = 0;

		public const int ACTION_CONNECTED = 1;

		public const int ACTION_CONNECTING = 2;
	}

	public enum eMogaKeyCode
	{
		KEYCODE_BUTTON_A,
		KEYCODE_BUTTON_B,
		KEYCODE_BUTTON_X,
		KEYCODE_BUTTON_Y,
		KEYCODE_BUTTON_START,
		KEYCODE_BUTTON_SELECT,
		KEYCODE_BUTTON_L1,
		KEYCODE_BUTTON_R1,
		KEYCODE_DPAD_UP,
		KEYCODE_DPAD_DOWN,
		KEYCODE_DPAD_LEFT,
		KEYCODE_DPAD_RIGHT,
		qty
	}

	public enum eMogaAxisCode
	{
		AXIS_Y,
		AXIS_X,
		AXIS_Z,
		AXIS_RZ,
		AXIS_LT,
		AXIS_RT,
		qty
	}

	public enum eMogaKeyState
	{
		MOGA_KEY_UP,
		MOGA_KEY_HOLD,
		MOGA_KEY_DOWN,
		MOGA_KEY_UNDEFINE
	}

	private bool mFocused;

	private static float CLAMP_VALUE = 0.2f;

	private bool mConnected;

	private bool mAnyKey;

	private bool mAnyAxis;

	private MOGAController mController;

	private AndroidJavaObject mActivity;

	/// <summary>
	/// Indexed by eMogaKeyCode. The array's default value 0 is MOGA_KEY_UP, so the constructor sets
	/// each button slot to UNDEFINE; otherwise GetKeyUp would report a release before any poll.
	/// </summary>
	private eMogaKeyState[] mInputList = new eMogaKeyState[14];

	/// <summary>
	/// Translates an RRInput.eKey index to an eMogaKeyCode, which then indexes mInputList.
	/// </summary>
	private eMogaKeyCode[] mKeyCodeMap = new eMogaKeyCode[(int)RRInput.eKey.Qty];

	/// <summary>
	/// Translates an RRInput.eAxis index to an eMogaAxisCode, whose numeric value is the slot in
	/// mAxisValue that GetAxis returns.
	/// </summary>
	private eMogaAxisCode[] mAxisCodeMap = new eMogaAxisCode[(int)RRInput.eAxis.Qty];

	private float[] mAxisValue = new float[10];

	private bool mWindowFocusState = true;

	public RRControllerMogaAndroid()
	{
		mInputList[0] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[1] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[2] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[3] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[4] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[5] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[6] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[7] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[8] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[9] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[10] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[11] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mKeyCodeMap[0] = eMogaKeyCode.KEYCODE_BUTTON_A;
		mKeyCodeMap[1] = eMogaKeyCode.KEYCODE_BUTTON_B;
		mKeyCodeMap[2] = eMogaKeyCode.KEYCODE_BUTTON_X;
		mKeyCodeMap[3] = eMogaKeyCode.KEYCODE_BUTTON_Y;
		mKeyCodeMap[4] = eMogaKeyCode.KEYCODE_BUTTON_START;
		mKeyCodeMap[5] = eMogaKeyCode.KEYCODE_BUTTON_SELECT;
		mKeyCodeMap[6] = eMogaKeyCode.KEYCODE_BUTTON_L1;
		mKeyCodeMap[7] = eMogaKeyCode.KEYCODE_BUTTON_R1;
		mKeyCodeMap[8] = eMogaKeyCode.KEYCODE_DPAD_UP;
		mKeyCodeMap[9] = eMogaKeyCode.KEYCODE_DPAD_DOWN;
		mKeyCodeMap[10] = eMogaKeyCode.KEYCODE_DPAD_LEFT;
		mKeyCodeMap[11] = eMogaKeyCode.KEYCODE_DPAD_RIGHT;
		mAxisCodeMap[0] = eMogaAxisCode.AXIS_Y;
		mAxisCodeMap[1] = eMogaAxisCode.AXIS_X;
		mAxisCodeMap[2] = eMogaAxisCode.AXIS_Z;
		mAxisCodeMap[3] = eMogaAxisCode.AXIS_RZ;
		mAxisCodeMap[4] = eMogaAxisCode.AXIS_LT;
		mAxisCodeMap[5] = eMogaAxisCode.AXIS_RT;
		// Takes Unity's current Android activity so focus can be polled each Update, and hands it
		// to the plugin to get its controller instance before init.
		mActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		mWindowFocusState = mActivity.Call<bool>("hasWindowFocus");
		mController = new MOGAController(MOGAController.getInstance(mActivity));
		mController.init();
		if (mFocused)
		{
			resumeController();
		}
		Debug.Log(GetType().ToString() + " Initialized!");
	}

	public override string Name()
	{
		return Type().ToString();
	}

	public override bool IsAvailable()
	{
		return mConnected;
	}

	public override bool IsUIDependant()
	{
		return false;
	}

	public override eControllerType Type()
	{
		return eControllerType.MogaAndroid;
	}

	public override float GetAxis(RRInput.eAxis nAxis)
	{
		return mAxisValue[(int)mAxisCodeMap[(int)nAxis]];
	}

	/// <summary>
	/// True only in the HOLD state, so on the first poll of a press this returns false while
	/// GetKeyDown returns true.
	/// </summary>
	public override bool GetKey(RRInput.eKey nKey)
	{
		if (mInputList[(int)mKeyCodeMap[(int)nKey]] == eMogaKeyState.MOGA_KEY_HOLD)
		{
			return true;
		}
		return false;
	}

	public override bool GetKeyDown(RRInput.eKey nKey)
	{
		if (mInputList[(int)mKeyCodeMap[(int)nKey]] == eMogaKeyState.MOGA_KEY_DOWN)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// UP lasts a single poll, because the next ProcessInput call moves it to UNDEFINE.
	/// </summary>
	public override bool GetKeyUp(RRInput.eKey nKey)
	{
		if (mInputList[(int)mKeyCodeMap[(int)nKey]] == eMogaKeyState.MOGA_KEY_UP)
		{
			return true;
		}
		return false;
	}

	public override bool HasActivity()
	{
		return mAnyKey;
	}

	public override bool HasAxisActivity()
	{
		return mAnyAxis;
	}

	public override bool HasKeyActivity()
	{
		return mAnyKey;
	}

	public override void Update()
	{
		if (mActivity != null)
		{
			bool hasWindowFocus = mActivity.Call<bool>("hasWindowFocus");
			// Acts only on a change, so the audio pause and OnFocusChange run once per transition
			// rather than every frame.
			if (mWindowFocusState != hasWindowFocus)
			{
				mWindowFocusState = hasWindowFocus;
				AudioListener.pause = !mWindowFocusState;
				Debug.Log("Focus State has Changed -> " + mWindowFocusState);
				if (mWindowFocusState)
				{
					OnFocusChange(true);
				}
				else
				{
					OnFocusChange(false);
				}
			}
		}
		// No events fire when the controller is gone or disconnected, and the key states then stay
		// as they were at the last successful poll.
		if (!PollMogaInput())
		{
			return;
		}
		// Each check is independent, so several callbacks can fire in one frame. All of them fire
		// on release rather than on press.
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
	}

	private void resumeController()
	{
		if (mController != null)
		{
			mController.onResume();
		}
	}

	private void pauseController()
	{
		if (mController != null)
		{
			mController.onPause();
		}
	}

	/// <summary>
	/// Records focus and pauses or resumes the plugin controller. Both helpers do nothing once
	/// OnDestroy has cleared mController.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		mFocused = focus;
		if (mFocused)
		{
			resumeController();
		}
		else
		{
			pauseController();
		}
	}

	private void OnDestroy()
	{
		// Clearing the reference makes later PollMogaInput calls return false.
		if (mController != null)
		{
			mController.exit();
			mController = null;
		}
	}

	private bool PollMogaInput()
	{
		if (mController != null)
		{
			// productVersion decides below whether the analog axes are read: 1 is the pad with sticks.
			int connectionState = mController.getState(1);
			int productVersion = mController.getState(4);
			// Only the transitions call into RRInput. On connect this controller becomes the
			// active one before OnActive runs; on disconnect OnInactive runs before another
			// controller is chosen.
			if (connectionState == Controller.ACTION_CONNECTED)
			{
				if (!mConnected)
				{
					RRInput.Instance.SetController(eControllerType.MogaAndroid);
					OnActive();
					Debug.Log("Activating " + Type().ToString());
				}
				mConnected = true;
			}
			else
			{
				if (mConnected)
				{
					OnInactive();
					RRInput.Instance.SetAnotherController(eControllerType.MogaAndroid);
					Debug.Log("DeActivating " + Type().ToString());
				}
				mConnected = false;
			}
			if (!mConnected)
			{
				return false;
			}
			int keyA = mController.getKeyCode(96);
			int keyB = mController.getKeyCode(97);
			int keyX = mController.getKeyCode(99);
			int keyY = mController.getKeyCode(100);
			int keyStart = mController.getKeyCode(108);
			int keySelect = mController.getKeyCode(109);
			int keyL1 = mController.getKeyCode(102);
			int keyR1 = mController.getKeyCode(103);
			int keyUp = mController.getKeyCode(19);
			int keyDown = mController.getKeyCode(20);
			int keyLeft = mController.getKeyCode(21);
			int keyRight = mController.getKeyCode(22);
			// Axes are cleared every frame, so they read 0 when productVersion is not 1.
			mAxisValue[1] = 0f;
			mAxisValue[0] = 0f;
			mAxisValue[2] = 0f;
			mAxisValue[3] = 0f;
			mAxisValue[4] = 0f;
			mAxisValue[5] = 0f;
			if (productVersion == 1)
			{
				// The plugin's first axis goes into slot 1 (AXIS_X) and its second into slot 0
				// (AXIS_Y), following the enum order where AXIS_Y is 0.
				mAxisValue[1] = mController.getAxisValue(0);
				mAxisValue[0] = mController.getAxisValue(1);
				mAxisValue[4] = mController.getAxisValue(17);
				mAxisValue[5] = mController.getAxisValue(18);
				float stickX = mAxisValue[1];
				float stickY = mAxisValue[0];
				// A stick deflection of at least 0.2 overrides the d-pad for that axis. For
				// example, X = 0.5 makes RIGHT pressed and LEFT released. X = -0.3 does
				// the reverse. Between -0.2 and 0.2 the raw d-pad values are kept.
				if (Mathf.Abs(stickX) >= CLAMP_VALUE)
				{
					keyLeft = Controller.ACTION_DOWN;
					keyRight = Controller.ACTION_DOWN;
					if (stickX >= CLAMP_VALUE)
					{
						keyLeft = Controller.ACTION_UP;
					}
					if (stickX <= -CLAMP_VALUE)
					{
						keyRight = Controller.ACTION_UP;
					}
				}
				if (Mathf.Abs(stickY) >= CLAMP_VALUE)
				{
					keyUp = Controller.ACTION_DOWN;
					keyDown = Controller.ACTION_DOWN;
					if (stickY >= CLAMP_VALUE)
					{
						keyUp = Controller.ACTION_UP;
					}
					if (stickY <= -CLAMP_VALUE)
					{
						keyDown = Controller.ACTION_UP;
					}
				}
			}
			// The stick overrides above must run first so that stick movement also counts as d-pad
			// presses in mInputList and in mAnyKey.
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_A, keyA);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_B, keyB);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_X, keyX);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_Y, keyY);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_START, keyStart);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_SELECT, keySelect);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_L1, keyL1);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_R1, keyR1);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_UP, keyUp);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_DOWN, keyDown);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_LEFT, keyLeft);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_RIGHT, keyRight);
			// mAnyKey is true when at least one button is pressed.
			if (keyA == Controller.ACTION_DOWN || keyB == Controller.ACTION_DOWN || keyX == Controller.ACTION_DOWN || keyY == Controller.ACTION_DOWN || keyStart == Controller.ACTION_DOWN || keySelect == Controller.ACTION_DOWN || keyL1 == Controller.ACTION_DOWN || keyR1 == Controller.ACTION_DOWN || keyUp == Controller.ACTION_DOWN || keyDown == Controller.ACTION_DOWN || keyLeft == Controller.ACTION_DOWN || keyRight == Controller.ACTION_DOWN)
			{
				mAnyKey = true;
			}
			else
			{
				mAnyKey = false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Per-button state machine, advanced once per poll. Tracing raw values 0, 0, 0, 1, 1 from
	/// UNDEFINE gives DOWN, HOLD, HOLD, UP, UNDEFINE. A press seen for only one poll goes DOWN then
	/// UNDEFINE and never reports UP. A press arriving while the state is UP is first reset to
	/// UNDEFINE, and any value other than 0 or 1 also resets to UNDEFINE.
	/// </summary>
	private void ProcessInput(eMogaKeyCode key, int value)
	{
		if (value == Controller.ACTION_DOWN && mInputList[(int)key] == eMogaKeyState.MOGA_KEY_DOWN)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_HOLD;
		}
		else if (value == Controller.ACTION_DOWN && mInputList[(int)key] == eMogaKeyState.MOGA_KEY_UNDEFINE)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_DOWN;
		}
		else if (value == Controller.ACTION_UP && mInputList[(int)key] == eMogaKeyState.MOGA_KEY_HOLD)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_UP;
		}
		else if (mInputList[(int)key] == eMogaKeyState.MOGA_KEY_HOLD && value == Controller.ACTION_DOWN)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_HOLD;
		}
		else
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		}
	}
}
