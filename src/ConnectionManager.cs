/*
 * Persistent singleton that carries the remote player's data across scene loads and, in debug
 * mode, mirrors log lines to an on-screen text. The remote name, car costume and car index are all
 * read from the m_remoteUserData table, which other code fills. Each value is stored as a string
 * and parsed on every read, and defaults are returned when the table is null.
 */
using UnityEngine;
using System.Collections;


public class ConnectionManager : MonoBehaviour {

    protected bool is_debugMode = false;
    private int m_debugLineCount = 0;
    private SpriteText m_debugText;

    public static bool USE_LOOP_BACK = false;

    private static ConnectionManager mInstance;
    /// <summary>
    /// The getter creates a GameObject with this component when no instance is stored, so callers
    /// can use INSTANCE before any scene object exists.
    /// </summary>
    public static ConnectionManager INSTANCE
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("ConnectionManager").AddComponent(typeof(ConnectionManager)) as ConnectionManager;
            }
            return mInstance;
        }

        set
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("ConnectionManager").AddComponent(typeof(ConnectionManager)) as ConnectionManager;
            }
            mInstance = value;
        }
    }

    /// <summary>
    /// The object is renamed to its type name and kept across scene loads. In debug mode it needs a
    /// scene object named DEBUG that has a SpriteText.
    /// </summary>
    void Awake()
    {
        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(gameObject);

        if (is_debugMode)
        {
            m_debugText = GameObject.Find("DEBUG").GetComponent<SpriteText>();
            m_debugText.renderer.enabled = is_debugMode;
            m_debugText.Text = string.Empty;

        }
    }

	public void Log(string text)
	{
		if (!is_debugMode)
            return;


        // At most 16 lines are shown. The count rises from 0 to 16 over 16 calls, and the 17th
        // call clears the text before adding its own line.
        if (m_debugLineCount > 15)
        {
            m_debugText.Text = string.Empty;
            m_debugLineCount = 0;
        }
        ++m_debugLineCount;
        m_debugText.Text += "\n" + text;
        Debug.Log(text);
        
    }
    void OnDestroy()
    {
        if (m_debugText != null)
        {
            m_debugText.renderer.enabled = false;
        }
    }
			                    

    public string RemotePlayerName
    {
        get
        {
            if (m_remoteUserData != null)
            {
                // Returns whatever is stored under "name", which is null when the key is missing
                // or its value is not a string.
                string name = (m_remoteUserData["name"] as string);
                return name;
            }
            return "REMOTE_PLAYER";
        }
    }

    public CarCostume RemoteCarCostume
    {
        get
        {
            // A fresh costume is built on each read, and with no data its fields keep their
            // defaults. int.Parse throws when a key is missing or its value is not a numeric
            // string.
            CarCostume tmpCost = new CarCostume();

            if (m_remoteUserData != null)
            {
                tmpCost.bodyKit = int.Parse(m_remoteUserData["car_body_kit"] as string);
                tmpCost.bodyColor = int.Parse(m_remoteUserData["car_body_color"] as string);
                tmpCost.wheel = int.Parse(m_remoteUserData["car_wheel"] as string);
                tmpCost.wheelColor = int.Parse(m_remoteUserData["car_wheel_color"] as string);
                tmpCost.windowColor = int.Parse(m_remoteUserData["car_window_tint"] as string);
                tmpCost.spoiler = int.Parse(m_remoteUserData["car_spoiler"] as string);
            }
            else
                Debug.Log("RemoteCarCostume-> Invalid Remote user data");

            return tmpCost;
        }
    }

    public int RemoteCarIndex
    {
        get
        {
            // Car 0 is returned when there is no remote data.
            int tmpCarIndex = 0;

            if (m_remoteUserData != null)
            {
                tmpCarIndex = int.Parse(m_remoteUserData["car_index"] as string);
            }
            else
                Debug.Log("RemoteCarIndex-> Invalid Remote user data");

            return tmpCarIndex;
        }
    }

    /// <summary>
    /// Filled from outside this class. The keys read here are name, car_index and the car_ costume
    /// fields, all stored as strings.
    /// </summary>
    public Hashtable m_remoteUserData = null;

}
