// Stand-in for Unity's player loop (engine; not part of Unity's API): the host steps frames here.
// Life-cycle messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy, OnApplication*) and SendMessage are found by reflection, private methods included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Object> s_toDestroy = new List<Object>();
        private static string s_pendingLevel;

        /// <summary>The host's scene table: builds the objects of the named scene.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Set once Application.Quit was called; the host then ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Forgets every object and restores the engine's starting state (a new process).</summary>
        public static void Reset()
        {
            s_objects.Clear();
            s_invokes.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            s_pendingLevel = null;
            QuitRequested = false;
            Application.loadedLevelName = "";
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.Reset();
            Input.Reset();
            AndroidJavaClass.Reset();
            PlayerPrefs.Reload();
            AudioListener.pause = false;
        }

        /// <summary>Runs one frame: time, input, Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, destruction, level load.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (MonoBehaviour b in Running())
            {
                if (!b.m_started && Runs(b))
                {
                    b.m_started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate is sent exactly once per frame, just before Update; Unity runs it on its
            // fixed timestep instead, so it can be sent zero, one or several times in one frame.
            Each("FixedUpdate");
            Each("Update");
            foreach (PendingInvoke i in s_invokes.ToArray())
            {
                if (i.at <= Time.time && s_invokes.Remove(i) && Object.Alive(i.owner))
                {
                    Call(i.owner, i.method);
                }
            }
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                c.Step();
            }
            s_coroutines.RemoveAll(c => c.m_done);
            Each("LateUpdate");
            foreach (Object o in s_toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            s_toDestroy.Clear();
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadNow(level);
            }
        }

        /// <summary>Sends OnApplicationQuit to every component and saves PlayerPrefs, as Unity does on exit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Running())
            {
                Call(b, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        internal static void RequestLevel(string name)
        {
            s_pendingLevel = name;
        }

        private static void LoadNow(string name)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.transform.parent == null && !go.m_keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevelName = name;
            if (SceneBuilder != null)
            {
                SceneBuilder(name);
            }
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        private static bool Runs(MonoBehaviour b)
        {
            return Object.Alive(b) && b.m_enabled && b.gameObject.activeInHierarchy;
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour b in Running())
            {
                if (b.m_started && Runs(b))
                {
                    Call(b, message);
                }
            }
        }

        /// <summary>Adds the component, after the ones its RequireComponent attributes ask for, as Unity does.</summary>
        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(require.m_required) == null)
                {
                    AddComponent(go, require.m_required);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        private static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
            {
                return;
            }
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake");
            }
            if (b.m_enabled && Object.Alive(b))
            {
                Call(b, "OnEnable");
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_enabled == value)
            {
                return;
            }
            b.m_enabled = value;
            if (b.gameObject.activeInHierarchy && b is MonoBehaviour && ((MonoBehaviour)b).m_awoken)
            {
                Call((MonoBehaviour)b, value ? "OnEnable" : "OnDisable");
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_activeSelf == value)
            {
                return;
            }
            bool was = go.activeInHierarchy;
            go.m_activeSelf = value;
            ActiveChanged(go, was);
        }

        /// <summary>Sends OnEnable/OnDisable (and a first Awake) down the tree when activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now)
            {
                return;
            }
            foreach (GameObject o in Tree(go))
            {
                if (o != go && !o.m_activeSelf)
                {
                    continue;
                }
                foreach (Component c in o.m_components.ToArray())
                {
                    if (now)
                    {
                        Wake(c);
                    }
                    else if (c is MonoBehaviour && ((MonoBehaviour)c).m_enabled)
                    {
                        s_coroutines.RemoveAll(r => r.m_owner == c);
                        Call((MonoBehaviour)c, "OnDisable");
                    }
                }
            }
        }

        /// <summary>The object and its descendants whose own active flags all hold, depth first.</summary>
        private static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    list.AddRange(Tree(child.gameObject));
                }
            }
            return list;
        }

        internal static void Destroy(Object obj)
        {
            if (Object.Alive(obj) && !s_toDestroy.Contains(obj))
            {
                s_toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.m_awoken)
                {
                    if (b.m_enabled && c.gameObject.activeInHierarchy)
                    {
                        Call(b, "OnDisable");
                    }
                    Call(b, "OnDestroy");
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                s_coroutines.RemoveAll(r => r.m_owner == c);
                return;
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyNow(c);
                }
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.m_children.Remove(go.transform);
            }
            go.m_destroyed = true;
            go.transform.m_destroyed = true;
            s_objects.Remove(go);
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
                foreach (GameObject root in s_objects)
                {
                    if (root.transform.parent == null && root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in s_objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal static bool Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour && Object.Alive(c) && Call((MonoBehaviour)c, method, hasValue ? new object[] { value } : new object[0]))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
            return received;
        }

        internal static void Broadcast(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject o in Tree(go))
            {
                received |= Send(o, method, value, hasValue, SendMessageOptions.DontRequireReceiver);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + method + " has no receiver!");
            }
        }

        /// <summary>Calls the named method of the component if it has one taking the given argument (or none); exceptions are logged as Unity logs them.</summary>
        internal static bool Call(MonoBehaviour target, string method, params object[] args)
        {
            // First a method taking exactly the arguments given; failing that, one taking none.
            for (int pass = 0; pass < 1 + args.Length; pass++)
            {
                for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object[] callArgs;
                        if (m.Name != method || !Fits(m.GetParameters(), pass == 0 ? args : new object[0], out callArgs))
                        {
                            continue;
                        }
                        try
                        {
                            object result = m.Invoke(target, callArgs);
                            if (result is IEnumerator)
                            {
                                target.StartCoroutine((IEnumerator)result);
                            }
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogError(e.InnerException.ToString());
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool Fits(ParameterInfo[] parameters, object[] args, out object[] callArgs)
        {
            callArgs = new object[0];
            if (parameters.Length != args.Length || parameters.Length > 1)
            {
                return false;
            }
            if (parameters.Length == 0)
            {
                return true;
            }
            Type type = parameters[0].ParameterType;
            object value = args[0];
            if (value != null && type.IsEnum && value is int)
            {
                value = Enum.ToObject(type, value);
            }
            if (value == null ? type.IsValueType : !type.IsInstanceOfType(value))
            {
                return false;
            }
            callArgs = new object[] { value };
            return true;
        }
    }
}
