// Stand-in for RRLocalytics, the game's wrapper over the Localytics analytics service (not
// rebuilt): it prints what it is asked to record and send.
using UnityEngine;

public static class RRLocalytics
{
    public static void Initialize()
    {
        Debug.Log("Localytics: session opened");
    }

    public static void TagEventWithAttributes(string eventTag, string key, string value)
    {
        Debug.Log("Localytics: " + eventTag + " " + key + "=" + value);
    }

    public static void CommitChanges()
    {
        Debug.Log("Localytics: upload");
    }
}
