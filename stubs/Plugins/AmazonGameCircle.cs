// Stand-in for Amazon's GameCircle plugin (sign-in service, not rebuilt): Init answers at once,
// synchronously, through ServiceNotReadyEvent, since nobody signs in; the pop-up settings are
// recorded and printed.
using System;
using UnityEngine;

public enum GameCirclePopupLocation
{
    TOP_LEFT,
    TOP_CENTER,
    TOP_RIGHT,
    BOTTOM_LEFT,
    BOTTOM_CENTER,
    BOTTOM_RIGHT
}

public class AGSClient
{
    private static bool s_popUpEnabled = false;
    private static GameCirclePopupLocation s_popUpLocation = GameCirclePopupLocation.BOTTOM_CENTER;

#pragma warning disable 0067 // never raised: the service never becomes ready
    public static event Action ServiceReadyEvent;
#pragma warning restore 0067
    public static event Action<string> ServiceNotReadyEvent;

    public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
    {
        Debug.Log("GameCircle: init (leaderboards " + supportsLeaderboards + ", achievements " + supportsAchievements + ", whispersync " + supportsWhispersync + "), not signed in");
        ServiceNotReadyEvent?.Invoke("not signed in");
    }

    public static void SetPopUpEnabled(bool enabled)
    {
        s_popUpEnabled = enabled;
        Debug.Log("GameCircle: pop-ups " + (s_popUpEnabled ? "enabled" : "disabled"));
    }

    public static void SetPopUpLocation(GameCirclePopupLocation location)
    {
        s_popUpLocation = location;
        Debug.Log("GameCircle: pop-ups at " + s_popUpLocation);
    }
}

// The plugin's scene object. An empty hub here: the game only adds it, and AGSClient raises its own events.
public class GameCircleManager : MonoBehaviour
{
}
