// Stand-in for MOGAController, the game's bridge to the MOGA pad's Android service (device): the
// pad's connection, buttons (by Android key code) and axes are values the host or a test sets.
// Readings follow the Java side: getState(1) is 1 while connected, getState(4) is 1 for a pad with
// analog sticks; getKeyCode gives 0 for a pressed button and 1 for a released one.
using System.Collections.Generic;
using UnityEngine;

public class MOGAController
{
    private static bool s_connected;
    private static bool s_analog;
    private static HashSet<int> s_pressed = new HashSet<int>();
    private static Dictionary<int, float> s_axes = new Dictionary<int, float>();

    private readonly AndroidJavaObject m_controller;
    private bool m_running;

    public MOGAController(AndroidJavaObject controller)
    {
        m_controller = controller;
    }

    public static AndroidJavaObject getInstance(AndroidJavaObject activity)
    {
        return new AndroidJavaObject();
    }

    public void init()
    {
        m_running = m_controller != null;
    }

    public void onResume()
    {
        m_running = true;
    }

    public void onPause()
    {
        m_running = false;
    }

    public void exit()
    {
        m_running = false;
    }

    public int getState(int state)
    {
        if (!m_running)
        {
            return 0;
        }
        return (state == 1 && s_connected) || (state == 4 && s_connected && s_analog) ? 1 : 0;
    }

    public int getKeyCode(int keyCode)
    {
        return m_running && s_connected && s_pressed.Contains(keyCode) ? 0 : 1;
    }

    public float getAxisValue(int axis)
    {
        float value;
        return m_running && s_connected && s_axes.TryGetValue(axis, out value) ? value : 0f;
    }

    /// <summary>Host: the pad connects (with analog sticks or without) or goes away; going away releases everything.</summary>
    public static void SetConnected(bool connected, bool analog = true)
    {
        s_connected = connected;
        s_analog = analog;
        if (!connected)
        {
            s_pressed.Clear();
            s_axes.Clear();
        }
    }

    /// <summary>Host: a button, by its Android key code, is pressed or released.</summary>
    public static void SetKey(int keyCode, bool pressed)
    {
        if (pressed)
        {
            s_pressed.Add(keyCode);
        }
        else
        {
            s_pressed.Remove(keyCode);
        }
    }

    /// <summary>Host: an axis, by its Android axis number, takes a value from -1 to 1.</summary>
    public static void SetAxis(int axis, float value)
    {
        s_axes[axis] = value;
    }
}
