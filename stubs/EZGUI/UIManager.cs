// Stand-in for EZ GUI's UIManager (UI kit): the one UI manager of the scene, reached through
// instance while its object lives. m_isXamlOverride is the game's flag for a native overlay shown
// above the game (the game pauses audio and time while it is set).
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager s_instance;

    public bool m_isXamlOverride;

    public static UIManager instance { get { return s_instance; } }

    void Awake()
    {
        s_instance = this;
    }
}
