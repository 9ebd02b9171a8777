// Stand-in for Prime31's Twitter plugin for Android (social service, not rebuilt): nobody is logged
// in, and the login dialog fails through loginFailedEvent unless a test's own call allowed it. A
// status update is printed; it finishes only when logged in. Events fire synchronously, inside the
// call that causes them.
using System;
using UnityEngine;

public class TwitterAndroid
{
    private static bool s_allowLogin = false;
    private static bool s_loggedIn = false;

    public static void init(string consumerKey, string consumerSecret)
    {
        Debug.Log("Twitter: init (no Twitter service here)");
    }

    public static bool isLoggedIn()
    {
        return s_loggedIn;
    }

    public static void showLoginDialog()
    {
        Debug.Log("Twitter: login dialog");
        if (!s_allowLogin)
        {
            TwitterManager.OnLoginFailed("Twitter login failed: no Twitter service here");
            return;
        }
        s_allowLogin = false;
        s_loggedIn = true;
        TwitterManager.OnLoginSucceeded("player");
    }

    public static void logout()
    {
        Debug.Log("Twitter: logout");
        s_loggedIn = false;
    }

    public static void postStatusUpdate(string status)
    {
        Debug.Log("Twitter: post \"" + status + "\"");
        if (!s_loggedIn)
        {
            TwitterManager.OnRequestDidFail("not logged in");
            return;
        }
        TwitterManager.OnRequestDidFinish(status);
    }

    /// <summary>Test: the next login dialog logs in. A test's own call; nothing in the game or the player calls it.</summary>
    public static void AllowLogin()
    {
        s_allowLogin = true;
    }
}

// Event hub of the Twitter plugin.
public class TwitterManager : MonoBehaviour
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    internal static void OnLoginSucceeded(string username) { loginSucceededEvent?.Invoke(username); }
    internal static void OnLoginFailed(string error) { loginFailedEvent?.Invoke(error); }
    internal static void OnRequestDidFinish(object response) { requestDidFinishEvent?.Invoke(response); }
    internal static void OnRequestDidFail(string error) { requestDidFailEvent?.Invoke(error); }
}
