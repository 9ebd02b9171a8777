// Stand-in for Prime31's Etcetera plugin for Android (native dialogs, not rebuilt): each call prints
// what the device would show. An alert stays open until the host answers it (AnswerAlert, the
// player's `alert BUTTON` command), which fires alertButtonClickedEvent synchronously; the review
// prompt and the e-mail composer are only printed.
using System;
using UnityEngine;

public class EtceteraAndroid
{
    private static bool s_alertOpen = false;

    public static bool IsAlertOpen
    {
        get { return s_alertOpen; }
    }

    public static void showAlert(string title, string message, string positiveButton)
    {
        Debug.Log("Alert: " + title + " - " + message + " [" + positiveButton + "]");
        s_alertOpen = true;
    }

    public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
    {
        Debug.Log("Review prompt: " + title + " - " + message + (isAmazonAppStore ? " (Amazon Appstore)" : " (Google Play)"));
    }

    public static void hideProgressDialog()
    {
        Debug.Log("Progress dialog hidden");
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Debug.Log("E-mail to \"" + toAddress + "\", subject \"" + subject + "\"" + (isHTML ? " (HTML)" : "") + ": " + text);
    }

    /// <summary>Host: the open alert is closed with that button, and the manager's event fires. False when no alert is open.</summary>
    public static bool AnswerAlert(string button)
    {
        if (!s_alertOpen)
        {
            return false;
        }
        s_alertOpen = false;
        EtceteraAndroidManager.OnAlertButtonClicked(button);
        return true;
    }
}

// Event hub of the Etcetera plugin.
public class EtceteraAndroidManager : MonoBehaviour
{
    public static event Action<string> alertButtonClickedEvent;

    internal static void OnAlertButtonClicked(string button) { alertButtonClickedEvent?.Invoke(button); }
}
