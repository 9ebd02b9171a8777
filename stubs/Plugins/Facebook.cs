// Stand-in for Prime31's Facebook plugin for Android (social service, not rebuilt): there is no
// session, and login fails through loginFailedEvent unless a test's own call allowed it. With a
// session, reauthorizing grants the asked permissions, a graph request answers a fixed test profile
// and a post answers "posted" once "publish_actions" is granted. Events and completion handlers are
// called synchronously, inside the call that causes them.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
    OnlyMe,
    Friends,
    Everyone
}

public class FacebookAndroid
{
    private static bool s_allowLogin = false;
    private static bool s_sessionValid = false;
    private static List<object> s_permissions = new List<object>();

    public static void init(bool printKeyHash)
    {
        Debug.Log("Facebook: init (no Facebook service here)");
    }

    public static bool isSessionValid()
    {
        return s_sessionValid;
    }

    public static void login()
    {
        Debug.Log("Facebook: login asked");
        if (!s_sessionValid && !s_allowLogin)
        {
            FacebookManager.OnLoginFailed(new Prime31.P31Error("Facebook login failed: no Facebook service here"));
            return;
        }
        s_allowLogin = false;
        s_sessionValid = true;
        FacebookManager.OnSessionOpened();
    }

    public static void logout()
    {
        Debug.Log("Facebook: logout");
        s_sessionValid = false;
        s_permissions = new List<object>();
    }

    /// <summary>A copy of the granted permissions.</summary>
    public static List<object> getSessionPermissions()
    {
        return new List<object>(s_permissions);
    }

    public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
    {
        Debug.Log("Facebook: reauthorize with " + string.Join(", ", permissions) + " for " + defaultAudience);
        if (!s_sessionValid)
        {
            FacebookManager.OnReauthorizationFailed(new Prime31.P31Error("reauthorization failed: not logged in"));
            return;
        }
        foreach (string permission in permissions)
        {
            if (!s_permissions.Contains(permission))
            {
                s_permissions.Add(permission);
            }
        }
        FacebookManager.OnReauthorizationSucceeded();
    }

    /// <summary>Test: the next login opens a session. A test's own call; nothing in the game or the player calls it.</summary>
    public static void AllowLogin()
    {
        s_allowLogin = true;
    }
}

// Event hub of the Facebook plugin.
public class FacebookManager : MonoBehaviour
{
    public static event Action sessionOpenedEvent;
    public static event Action<Prime31.P31Error> loginFailedEvent;
    public static event Action reauthorizationSucceededEvent;
    public static event Action<Prime31.P31Error> reauthorizationFailedEvent;

    internal static void OnSessionOpened() { sessionOpenedEvent?.Invoke(); }
    internal static void OnLoginFailed(Prime31.P31Error error) { loginFailedEvent?.Invoke(error); }
    internal static void OnReauthorizationSucceeded() { reauthorizationSucceededEvent?.Invoke(); }
    internal static void OnReauthorizationFailed(Prime31.P31Error error) { reauthorizationFailedEvent?.Invoke(error); }
}

// The Graph API side of the plugin.
public class Facebook
{
    private static Facebook s_instance = null;

    public static Facebook instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new Facebook();
            }
            return s_instance;
        }
    }

    public void graphRequest(string path, Prime31.HTTPVerb verb, Action<string, object> completionHandler)
    {
        Debug.Log("Facebook: graph request " + verb + " " + path);
        if (!FacebookAndroid.isSessionValid())
        {
            completionHandler("not logged in", null);
            return;
        }
        System.Collections.Hashtable result = new System.Collections.Hashtable();
        result["email"] = "player@example.com";
        result["name"] = "Player";
        completionHandler(null, result);
    }

    public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
    {
        Debug.Log("Facebook: post \"" + message + "\" link " + link + " (" + linkName + "), image " + linkToImage + ", caption \"" + caption + "\"");
        if (!FacebookAndroid.isSessionValid())
        {
            completionHandler("not logged in", null);
            return;
        }
        if (!FacebookAndroid.getSessionPermissions().Contains("publish_actions"))
        {
            completionHandler("the publish_actions permission is not granted", null);
            return;
        }
        completionHandler(null, "posted");
    }
}
