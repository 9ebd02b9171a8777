using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game and no more: sets up the device, boots the objects of the first
/// scene, builds each loaded scene from its table, runs frames and feeds input from commands.
/// </summary>
public class Player
{
    public const string DEFAULT_DEVICE = "Sony Ericsson R800i";

    /// <summary>Scene name to the objects that scene holds.</summary>
    private readonly Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();

    private static readonly Dictionary<string, int> PAD_BUTTONS = new Dictionary<string, int>
    {
        { "A", 96 }, { "B", 97 }, { "X", 99 }, { "Y", 100 }, { "START", 108 }, { "SELECT", 109 },
        { "L1", 102 }, { "R1", 103 }, { "UP", 19 }, { "DOWN", 20 }, { "LEFT", 21 }, { "RIGHT", 22 }
    };

    private static readonly Dictionary<string, int> PAD_AXES = new Dictionary<string, int>
    {
        { "X", 0 }, { "Y", 1 }, { "LT", 17 }, { "RT", 18 }
    };

    /// <summary>The device's input, which an open native alert takes from the game.</summary>
    private static readonly string[] ALERT_HELD =
    {
        "tap", "key", "hold", "release", "type", "touchpad", "pad press", "pad hold", "pad release", "pad axis"
    };

    public Player()
    {
        m_scenes[CONST.DUMMY_SCENE] = delegate { };
        Menu<RRMainMenuController>("main_menu");
        Menu<RRGameSettingsController>("game_options");
        Menu<RRExtraController>("extra");
        Menu<RRShopController>("shop");
        Menu<RRRaceResultController>("race_results");
        foreach (string suffix in new string[] { "", "_lowres", "_large" })
        {
            for (int number = 1; number <= (int)eTrack.qty; number++)
            {
                eTrack track = (eTrack)(number - 1);
                m_scenes["track_" + number + suffix] = delegate { Track(track, false); };
            }
            m_scenes["tutorial" + suffix] = delegate { Track(eTrack.canyon1, true); };
        }
    }

    /// <summary>
    /// A track scene: the track's corners (locator_nw, locator_se), the race's GameController, the
    /// player's car, the AI's car in a tournament or the remote player's in multiplayer, the race
    /// camera and the HUD. The track is set as the course selection would (CONST.TRACK_TYPE).
    /// </summary>
    private static void Track(eTrack track, bool tutorial)
    {
        CONST.TRACK_TYPE = track;
        new GameObject("locator_nw").transform.position = new Vector3(500f, 0f, -500f);
        new GameObject("locator_se").transform.position = new Vector3(-500f, 0f, 500f);
        GameObject race = new GameObject("GameController");
        race.AddComponent<GameController>();
        if (tutorial)
        {
            race.AddComponent<TutorialController>();
        }
        new GameObject("PlayerCar").AddComponent<carController>();
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament || GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            carBase opponent = new GameObject("OpponentCar").AddComponent<carBase>();
            opponent.m_driver = GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer ? eCarDriver.remote : eCarDriver.ai;
        }
        new GameObject("MainCamera").AddComponent<CameraFollow>();
        new GameObject("HUD").AddComponent<HUDController>();
    }

    /// <summary>A menu scene: one object with the screen's controller.</summary>
    private void Menu<T>(string scene) where T : UIBase
    {
        m_scenes[scene] = delegate { new GameObject(typeof(T).Name).AddComponent<T>(); };
    }

    /// <summary>
    /// Starts the game as the device would: a new process (the engine's and the game's statics
    /// start over), the first scene's objects, then the given scene through the loader.
    /// </summary>
    public void Boot(string scene, string deviceModel = DEFAULT_DEVICE, int screenWidth = 800, int screenHeight = 480)
    {
        NewProcess();
        Engine.SceneBuilder = BuildScene;
        SystemInfo.deviceModel = deviceModel;
        if (deviceModel == DEFAULT_DEVICE)
        {
            // The Xperia Play's touch pad; other models have none.
            AndroidInput.secondaryTouchEnabled = true;
            AndroidInput.secondaryTouchWidth = 966;
            AndroidInput.secondaryTouchHeight = 360;
        }
        Screen.width = screenWidth;
        Screen.height = screenHeight;

        RRCore.Instance.Create();
        GameManager.Instance.Initialize();
        new GameObject("UIManager").AddComponent<UIManager>();
        GameObject globals = new GameObject(RRCore.RR_GLOBAL_OBJECTS_NAME);
        globals.AddComponent<DonotDestroy>();
        globals.AddComponent<LevelLoading>();
        globals.AddComponent<AsyncLoader>();
        globals.AddComponent<UISoundController>();
        globals.AddComponent<PopUpController>();
        globals.AddComponent<PluginsController>();
        globals.AddComponent<IAPController>();
        globals.AddComponent<ServerManager>();
        Engine.Frame();

        LevelLoading.INSTANCE.StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(scene));
        for (int i = 0; i < 10 && Application.loadedLevelName != scene; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Each static field of the engine stand-ins and of the game, as a process starts with it.</summary>
    private static Dictionary<FieldInfo, object> s_firstValues;

    /// <summary>Static fields of the engine stand-ins and of the game take their first values again.</summary>
    private static void NewProcess()
    {
        if (s_firstValues == null)
        {
            s_firstValues = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(Engine).Assembly.GetTypes().Concat(typeof(GameManager).Assembly.GetTypes()))
            {
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        s_firstValues[field] = Copy(field.GetValue(null));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> first in s_firstValues)
        {
            first.Key.SetValue(null, Copy(first.Value));
        }
        Engine.Reset();
    }

    /// <summary>A copy of an array or collection, so changes to one do not reach the other.</summary>
    private static object Copy(object value)
    {
        if (value is Array)
        {
            return ((Array)value).Clone();
        }
        if (value != null && value.GetType().IsGenericType && value is IEnumerable && !(value is Delegate))
        {
            Type definition = value.GetType().GetGenericTypeDefinition();
            if (definition == typeof(List<>) || definition == typeof(HashSet<>))
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            if (definition == typeof(Dictionary<,>))
            {
                return value.GetType().GetConstructor(new Type[] { typeof(IDictionary<,>).MakeGenericType(value.GetType().GetGenericArguments()) }).Invoke(new object[] { value });
            }
        }
        return value;
    }

    private void BuildScene(string name)
    {
        new GameObject("UIManager").AddComponent<UIManager>();
        Action build;
        if (m_scenes.TryGetValue(name, out build))
        {
            build();
        }
        else
        {
            Debug.Log("Scene " + name + " loaded empty: no code of this build belongs to it");
        }
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Runs one command; false once the game should end.</summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string rest = line.Trim().Substring(words[0].Length).Trim();
        if (EtceteraAndroid.IsAlertOpen && Array.IndexOf(ALERT_HELD, words[0] == "pad" && words.Length > 1 ? "pad " + words[1] : words[0]) >= 0)
        {
            // A native alert is modal: the screen and the keys are its own until it is answered.
            Console.WriteLine("The open alert holds the input: " + line.Trim());
            return true;
        }
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(rest));
                break;
            case "wait":
                Frames((int)Math.Ceiling(float.Parse(rest, CultureInfo.InvariantCulture) / Time.FRAME));
                break;
            case "key":
                Input.SetKey(Key(rest), true);
                Frames(1);
                Input.SetKey(Key(rest), false);
                Frames(1);
                break;
            case "hold":
                Input.SetKey(Key(rest), true);
                break;
            case "release":
                Input.SetKey(Key(rest), false);
                break;
            case "type":
                Input.Type(rest.Replace("\\b", "\b").Replace("\\n", "\n"));
                Frames(1);
                break;
            case "pad":
                Pad(words);
                break;
            case "alert":
                if (!EtceteraAndroid.AnswerAlert(rest))
                {
                    Console.WriteLine("No alert is open");
                }
                Frames(1);
                break;
            case "focus":
                Activity().Set("hasWindowFocus", words[1] == "on");
                Frames(1);
                break;
            case "xperia":
                Configuration().Set("navigationHidden", words[1] == "open" ? 1 : 2);
                break;
            case "touchpad":
                List<Touch> fingers = new List<Touch>();
                for (int i = 1; i + 1 < words.Length; i += 2)
                {
                    fingers.Add(new Touch { fingerId = fingers.Count, position = new Vector2(Number(words[i]), Number(words[i + 1])) });
                }
                AndroidInput.SetSecondaryTouches(fingers.ToArray());
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                if (SystemInfo.supportsGyroscope)
                {
                    Input.gyro.gravity = Input.acceleration;
                }
                break;
            case "screen":
                Screen.width = int.Parse(words[1]);
                Screen.height = int.Parse(words[2]);
                break;
            case "tap":
                Tap(words[1], words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0f);
                break;
            case "keyboard":
                if (TouchScreenKeyboard.open == null)
                {
                    Console.WriteLine("No keyboard is open");
                }
                TouchScreenKeyboard.Finish(rest);
                Frames(1);
                break;
            case "race":
                Race(words);
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
        return !Engine.QuitRequested;
    }

    /// <summary>The program ends: OnApplicationQuit, and PlayerPrefs are saved.</summary>
    public void End()
    {
        Engine.Quit();
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    private static AndroidJavaObject Activity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    private static AndroidJavaObject Configuration()
    {
        return Activity().Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
    }

    /// <summary>pad connect|disconnect, pad press|hold|release BUTTON, pad axis X|Y|LT|RT VALUE.</summary>
    private void Pad(string[] words)
    {
        switch (words[1])
        {
            case "connect":
                MOGAController.SetConnected(true);
                break;
            case "disconnect":
                MOGAController.SetConnected(false);
                break;
            case "hold":
                MOGAController.SetKey(PAD_BUTTONS[words[2].ToUpperInvariant()], true);
                break;
            case "release":
                MOGAController.SetKey(PAD_BUTTONS[words[2].ToUpperInvariant()], false);
                break;
            case "press":
                // The pad reports a button DOWN, then HOLD, then UP, and rests a frame before the
                // next press can be seen.
                MOGAController.SetKey(PAD_BUTTONS[words[2].ToUpperInvariant()], true);
                Frames(2);
                MOGAController.SetKey(PAD_BUTTONS[words[2].ToUpperInvariant()], false);
                Frames(2);
                break;
            case "axis":
                MOGAController.SetAxis(PAD_AXES[words[2].ToUpperInvariant()], float.Parse(words[3], CultureInfo.InvariantCulture));
                break;
            default:
                Console.WriteLine("Unknown pad command: " + string.Join(" ", words));
                break;
        }
    }

    /// <summary>
    /// The race stand-in: `race KEY=VALUE ...` ends a race as the track scene would. mode
    /// (career, practice, tournament, multiplayer) and track (an eTrack name) say which race;
    /// the other keys are the fields of SESSION.RECORD and SESSION.STAT by name (any case);
    /// valid (default true) and timeup (default false) set SESSION.VALID and IS_TIME_UP, and
    /// opponent names the remote player of a multiplayer race. TOTAL_SCORE, when not given, is
    /// the result plus the time bonus less the damage penalty. race_results then loads through
    /// the loader.
    /// </summary>
    private void Race(string[] words)
    {
        if (words.Length > 1 && words[1].StartsWith("car="))
        {
            Drive(words);
            return;
        }
        object record = new sRecords();
        object stat = new sStat();
        bool totalGiven = false;
        SESSION.VALID = true;
        SESSION.IS_TIME_UP = false;
        foreach (string word in words.Skip(1))
        {
            string key = word.Substring(0, word.IndexOf('='));
            string value = word.Substring(word.IndexOf('=') + 1);
            switch (key.ToLowerInvariant())
            {
                case "mode":
                    GameManager.Instance.PlayMode = (ePlayMode)Enum.Parse(typeof(ePlayMode), "playmode_" + value);
                    break;
                case "track":
                    CONST.TRACK_TYPE = (eTrack)Enum.Parse(typeof(eTrack), value);
                    break;
                case "valid":
                    SESSION.VALID = bool.Parse(value);
                    break;
                case "timeup":
                    SESSION.IS_TIME_UP = bool.Parse(value);
                    break;
                case "opponent":
                    ConnectionManager.INSTANCE.m_remoteUserData = new Hashtable { { "name", value } };
                    break;
                default:
                    FieldInfo field = typeof(sRecords).GetField(key.ToUpperInvariant());
                    object target = field != null ? record : stat;
                    field = field ?? typeof(sStat).GetField(key.ToUpperInvariant());
                    if (field == null)
                    {
                        Console.WriteLine("race: no field " + key);
                        continue;
                    }
                    field.SetValue(target, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                    totalGiven |= field.Name == "TOTAL_SCORE";
                    break;
            }
        }
        sRecords result = (sRecords)record;
        if (!totalGiven)
        {
            result.TOTAL_SCORE = result.RACE_RESULT + result.TIME_BONUS - Math.Abs(result.DMG_PENALTY);
        }
        SESSION.RECORD = result;
        SESSION.STAT = (sStat)stat;
        GameManager.Instance.GameState = eGameState.gamestate_race_results;
        LevelLoading.INSTANCE.StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName("race_results"));
    }

    /// <summary>
    /// The race's physics stand-in on a track: `race car=player|opponent x=X z=Z heading=DEGREES
    /// speed=S slide=DEGREES` places a car facing the heading and moving at the speed, its velocity
    /// turned from the heading by the slide angle; fields of SESSION.RECORD and STAT by name go to
    /// the race's running result (GameController.m_record, m_stat).
    /// </summary>
    private static void Drive(string[] words)
    {
        GameController game = GameController.GetInstance();
        carBase car = words[1] == "car=player" ? game.GetPlayer() : game.GetAI() ?? game.GetRemoteCar();
        if (car == null)
        {
            Console.WriteLine("race: no such car on this track: " + words[1].Substring(4));
            return;
        }
        Dictionary<string, float> values = new Dictionary<string, float> { { "heading", car.transform.eulerAngles.y }, { "speed", 0f }, { "slide", 0f } };
        object record = game.m_record;
        object stat = game.m_stat;
        foreach (string word in words.Skip(2))
        {
            string key = word.Substring(0, word.IndexOf('=')).ToLowerInvariant();
            string value = word.Substring(word.IndexOf('=') + 1);
            FieldInfo field = typeof(sRecords).GetField(key.ToUpperInvariant()) ?? typeof(sStat).GetField(key.ToUpperInvariant());
            if (field != null)
            {
                field.SetValue(field.DeclaringType == typeof(sRecords) ? record : stat, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            }
            else
            {
                values[key] = float.Parse(value, CultureInfo.InvariantCulture);
            }
        }
        game.m_record = (sRecords)record;
        game.m_stat = (sStat)stat;
        Vector3 at = car.transform.position;
        car.transform.position = new Vector3(values.ContainsKey("x") ? values["x"] : at.x, at.y, values.ContainsKey("z") ? values["z"] : at.z);
        car.transform.eulerAngles = new Vector3(0f, values["heading"], 0f);
        float course = (values["heading"] + values["slide"]) * (float)Math.PI / 180f;
        car.rigidbody.velocity = new Vector3((float)Math.Sin(course), 0f, (float)Math.Cos(course)) * values["speed"];
    }

    /// <summary>
    /// A touch on the control at that path (the end of its path is enough): the finger is down for
    /// a frame, then lifts and the control is pressed (a slider takes the value given).
    /// </summary>
    public void Tap(string path, float value)
    {
        AutoSpriteControlBase control = null;
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
        {
            if (control == null && ("/" + PathOf(((Component)o).gameObject)).EndsWith("/" + path))
            {
                control = (AutoSpriteControlBase)o;
            }
        }
        if (control == null)
        {
            Console.WriteLine("tap: no control at " + path);
            return;
        }
        Vector3 at = control.GetCenterPoint();
        Input.SetTouches(new Touch { position = new Vector2(at.x, at.y) });
        Frames(1);
        Input.SetTouches();
        if (!control.Press(value))
        {
            Console.WriteLine("tap: " + path + " takes no touch now");
        }
        Frames(1);
    }

    private static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// The screen: every active object, indented under its parent, with the game's components on it
    /// and what the UI shows: texts, toggle states, focus, slider values, hidden and disabled flags,
    /// and where sprites and 3D texts are.
    /// </summary>
    public string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (go.transform.parent == null)
            {
                Show(go, 0, text);
            }
        }
        return text.ToString();
    }

    private static void Show(GameObject go, int depth, StringBuilder text)
    {
        if (!go.activeSelf)
        {
            return;
        }
        List<string> parts = new List<string>();
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c.GetType().Assembly == typeof(GameManager).Assembly)
            {
                parts.Add(c.GetType().Name);
            }
        }
        text.Append(new string(' ', depth * 2)).Append(go.name);
        if (parts.Count > 0)
        {
            text.Append(" [").Append(string.Join(", ", parts)).Append("]");
        }
        text.Append(Describe(go)).Append('\n');
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, depth + 1, text);
        }
    }

    private static string Describe(GameObject go)
    {
        StringBuilder text = new StringBuilder();
        SpriteText label = go.GetComponent<SpriteText>();
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (go.GetComponent<RRTextController>() != null || (label == null && mesh != null))
        {
            text.Append(" \"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
        }
        else if (label != null)
        {
            text.Append(" \"").Append(label.Text.Replace("\n", "\\n")).Append('"');
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && button.controlState != UIButton.CONTROL_STATE.NORMAL)
        {
            text.Append(' ').Append(button.controlState);
        }
        UIStateToggleBtn toggle = go.GetComponent<UIStateToggleBtn>();
        if (toggle != null)
        {
            text.Append(' ').Append(toggle.states[toggle.shownState]);
        }
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            text.Append(" value=").Append(Format(slider.Value));
        }
        UIToggleExtension hover = go.GetComponent<UIToggleExtension>();
        if (hover != null && hover.isHovered)
        {
            text.Append(" hover");
        }
        AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
        if (control != null && !control.controlIsEnabled)
        {
            text.Append(" disabled");
        }
        SpriteRoot sprite = go.GetComponent<SpriteRoot>();
        if ((sprite != null && sprite.IsHidden()) || (label != null && label.hidden))
        {
            text.Append(" hidden");
        }
        if (sprite != null || mesh != null || label != null)
        {
            Vector3 at = go.transform.position;
            text.Append(" at (").Append(Format(at.x)).Append(", ").Append(Format(at.y)).Append(')');
        }
        Vector3 scale = go.transform.localScale;
        if (scale != Vector3.one)
        {
            text.Append(" scale (").Append(Format(scale.x)).Append(", ").Append(Format(scale.y)).Append(", ").Append(Format(scale.z)).Append(')');
        }
        carController car = go.GetComponent<carController>();
        if (car != null)
        {
            text.Append(" steer ").Append(Format(car.SteerInput)).Append(" ebrake ").Append(car.EBrake);
        }
        return text.ToString();
    }

    private static string Format(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
