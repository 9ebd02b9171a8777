// Stand-in for RRAndroidAdController, the game's wrapper over its Android ad network (not rebuilt):
// it prints what it is asked to show or hide. Instance makes the "_AdSystem" object on first use,
// since the main menu asks for it before PluginsController.Initialize creates it.
using UnityEngine;

public class RRAndroidAdController : MonoBehaviour
{
    private static RRAndroidAdController s_instance = null;

    public static RRAndroidAdController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("_AdSystem").AddComponent<RRAndroidAdController>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
        Debug.Log("Ads: initialized");
    }

    public void HideAd()
    {
        Debug.Log("Ads: hide banner");
    }

    public void ShowMainAd()
    {
        Debug.Log("Ads: show main banner");
    }

    public void ResumeAd()
    {
        Debug.Log("Ads: resume banner");
    }

    public void ShowFullScreenAd()
    {
        Debug.Log("Ads: show full-screen ad");
    }
}
