/// <summary>
/// enum for controller type
/// joystick=0 there is normal android/wp8 joystick and etc joystick
/// Keyboard is for windows
/// MogaWP8 is Moga wp8 Type This is only for new moga wp8, older moga for wp8 is still treated as modile joystick device
/// mogaAndroid is Moga 2 or more for mobile devices
/// xperia is Xperial tablet for extra data send over
/// qty is total component in list
/// </summary>
public enum eControllerType
{
	Joystick=0,
	Keyboard,
	MogaWP8,
	MogaAndroid,
	Xperia,
	qty
}
