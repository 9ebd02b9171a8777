/*
 * Interface sound effects by name; MAX_UI_SOUND equals 19, the number of sounds listed before it.
 */
using UnityEngine;


public enum UISound
{
	NAVIGATION_SOUND = 0,
	SELECTION_SOUND,
	EXTRA_SOUND,
	CHANGE_SELECTION,
	BACK_SOUND,
	PURCHASE_CONFIRM,
	OVERLAY_CLOSE,
	CAMERA_SHOT,
	SLIDER_CHANGE,
	INSTALL_UPGRADE,
	LOCKED_UPGRADE,
	POPUP_APPEAR,
	ACCEPT_SOUND,
	CASH_GAIN,
	TOGGLE_SOUND,
	UNI_SELECTION_FX,
	THUMBNAIL_FX,
	POINT_ADDED,
	POINT_LOST,

	MAX_UI_SOUND
}
