/*
 * Plain singleton that holds game-wide event hooks and builds the persistent object carrying the
 * per-frame core and input components. Create must be called before RRInput.Instance is used. It
 * makes an object named RatRodCore and adds RRCoreMono and RRInput to it. The raise methods call
 * their delegate only when a handler is bound.
 */
using UnityEngine;


public class RRCore 
{
    #region Static

    public const string RR_GLOBAL_OBJECTS_NAME = "_GLOBAL_OBJECT";
    public const string RR_CORE_NAME = "RatRodCore";
    
    private static RRCore INSTANCE = null;
    public static RRCore Instance { get {
            if (INSTANCE == null)
            {
                INSTANCE = new RRCore();
            }
            return INSTANCE;
        } }

    #endregion


    #region Events

    public delegate void OnEvent();
    /// <summary>
    /// Besides ForceResize, RRCoreMono raises this hook when the screen width or height changes.
    /// </summary>
    public OnEvent onScreenResize;
    public OnEvent onVolumeChanged;
    public OnEvent onIngameSettingsChanged;
    public OnEvent onLanguageChange;

    public delegate void OnEventBool(bool b);
    public OnEventBool onScreenNeverSleep;

    #endregion


    // Privates
    private RRCoreMono m_rrCore;
    private RRInput m_rrInput;


    // Publics

    public RRInput Input{ get { return m_rrInput; } }

    

    // Constructor
	public RRCore () 
    {
        // Each construction replaces the shared instance, so creating an RRCore directly also
        // changes what Instance returns.
        INSTANCE = this;
	}


    public void ForceResize()
    {
        if (onScreenResize != null) { onScreenResize(); }
    }

    public void OnVolumeChange()
    {
        if (onVolumeChanged != null) { onVolumeChanged(); }
    }

    public void OnIngameSettingsChange()
    {
        if (onIngameSettingsChanged != null) { onIngameSettingsChanged(); }
    }

    public void OnLanguageChange()
    {
        if (onLanguageChange != null) { onLanguageChange(); }
    }

    public void SetScreenNeverSleep(bool isNeverSleep)
    {
        if (onScreenNeverSleep != null) { onScreenNeverSleep(isNeverSleep); }
    }

    public void Create()
    {
        // If an object with this name already exists, nothing is added and this call does not set
        // m_rrCore or m_rrInput.
        GameObject globalObjects = GameObject.Find(RR_CORE_NAME);
        if (globalObjects == null)
        {
            globalObjects = new GameObject(RR_CORE_NAME);
            m_rrCore = globalObjects.AddComponent<RRCoreMono>();
            m_rrInput = globalObjects.AddComponent<RRInput>();
            Object.DontDestroyOnLoad(globalObjects);
        }
    }
}
