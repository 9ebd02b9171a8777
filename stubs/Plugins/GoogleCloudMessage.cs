// Stand-in for GoogleCloudMessage, the game's wrapper over Google Cloud Messaging (not rebuilt):
// Register prints the registration and records when it was made in PlayerPrefs; the cache expires
// one day after that.
using System;
using UnityEngine;

public class GoogleCloudMessage
{
    private const string KEY_REGISTERED_AT = "GCM_REGISTERED_AT";

    public static bool IsCacheExpire()
    {
        long ticks;
        if (!long.TryParse(PlayerPrefs.GetString(KEY_REGISTERED_AT, ""), out ticks))
        {
            return true;
        }
        return DateTime.UtcNow.Ticks - ticks > TimeSpan.TicksPerDay;
    }

    public static void Register()
    {
        Debug.Log("Cloud messaging: registered for push messages (nothing is sent)");
        PlayerPrefs.SetString(KEY_REGISTERED_AT, DateTime.UtcNow.Ticks.ToString());
    }
}
