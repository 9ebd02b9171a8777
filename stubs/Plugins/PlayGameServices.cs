// Stand-in for Prime31's Google Play Game Services plugin (sign-in service, not rebuilt): nobody is
// signed in and authenticate signs nobody in; the other calls print what they are asked.
using UnityEngine;

public enum GPGToastPlacement
{
    Top,
    Bottom
}

public class PlayGameServices
{
    private static bool s_signedIn = false;

    public static bool isSignedIn()
    {
        return s_signedIn;
    }

    public static void authenticate()
    {
        if (s_signedIn)
        {
            Debug.Log("PlayGameServices: already signed in");
            return;
        }
        Debug.Log("PlayGameServices: sign-in is not available, not signed in");
    }

    public static void showAchievements()
    {
        Debug.Log("PlayGameServices: show achievements");
    }

    public static void submitScore(string leaderboardId, long score)
    {
        Debug.Log("PlayGameServices: submit score " + score + " to " + leaderboardId);
    }

    public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset)
    {
        Debug.Log("PlayGameServices: welcome back toast at " + placement + ", offset " + offset);
    }

    public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
    {
        Debug.Log("PlayGameServices: achievement toast at " + placement + ", offset " + offset);
    }

    /// <summary>Test: the player counts as signed in (or not). A test's own call; nothing in the game or the player calls it.</summary>
    public static void SetSignedIn(bool signedIn)
    {
        s_signedIn = signedIn;
    }
}
