// Stand-in for EZ GUI's UIManager (UI kit): the one UI manager of a scene, reached through instance
// while its object lives. Controls take no touch while blockInput is set or the input is locked.
// m_isXamlOverride is the game's flag for a native overlay shown above the game (the game pauses
// audio and time while it is set).
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager s_instance;
    private int m_inputLocks;

    public bool m_isXamlOverride;
    public bool blockInput;
    public bool isMultitouchEnabled = true;
    public float dragThreshold = 8f;

    public static UIManager instance { get { return s_instance; } }

    public bool IsInputLocked { get { return m_inputLocks > 0; } }

    void Awake()
    {
        s_instance = this;
    }

    public void LockInput()
    {
        m_inputLocks++;
    }

    /// <summary>Releases one lock, or every lock when told so.</summary>
    public void UnlockInput(bool releaseAll)
    {
        m_inputLocks = releaseAll ? 0 : System.Math.Max(0, m_inputLocks - 1);
    }

    public void ClearInputLock()
    {
        m_inputLocks = 0;
    }
}
