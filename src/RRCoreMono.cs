/*
 * Checks for two changes once per frame, after updates: the UIManager override flag and the screen
 * size. When the override turns on, audio and time are paused and their previous values saved;
 * when it turns off, they are restored. A width or height change raises RRCore's resize hook.
 */
using UnityEngine;

public class RRCoreMono : MonoBehaviour
{
    bool m_wasXamlOverride = false;
    float m_oldTimeScale;
    bool m_oldPauseState;

    int m_oldScreenWidth = Screen.width;
    int m_oldScreenHeight = Screen.height;

    void LateUpdate()
    {
        if (UIManager.instance)
        {
            // The code acts only when the flag changes, so the saved values are taken once per
            // override. A second frame with the flag still set does not overwrite them with the
            // paused state.
            if (UIManager.instance.m_isXamlOverride != m_wasXamlOverride)
            {
                if (UIManager.instance.m_isXamlOverride)
                {
                    m_oldPauseState = AudioListener.pause;
                    AudioListener.pause = true;
                    m_oldTimeScale = Time.timeScale;
                    Time.timeScale = 0;
                }
                else
                {
                    AudioListener.pause = m_oldPauseState;
                    Time.timeScale = m_oldTimeScale;
                }
            }
            m_wasXamlOverride = UIManager.instance.m_isXamlOverride;
        }


        // The stored size is updated only when a handler is bound, so a change that happens with
        // no handlers is reported once one is bound.
        if (Screen.width != m_oldScreenWidth && RRCore.Instance.onScreenResize != null)
        {
            RRCore.Instance.onScreenResize();
            m_oldScreenWidth = Screen.width;
        }
        if (Screen.height != m_oldScreenHeight && RRCore.Instance.onScreenResize != null)
        {
            RRCore.Instance.onScreenResize();
            m_oldScreenHeight = Screen.height;
        }
    }
}
