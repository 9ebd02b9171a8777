// Stand-in for UnityEngine.GameObject (engine): a node of the scene graph holding its components,
// the first of which is always its Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_asset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            Engine.s_objects.Add(this);
        }

        /// <summary>An object of a loaded view (prefab): outside the scene, it never runs.</summary>
        internal static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            go.m_asset = true;
            Engine.s_objects.Remove(go);
            return go;
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>
        /// Any string can be assigned to tag in this stub; Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get { return (Transform)m_components[0]; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>The old name of activeInHierarchy.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return m_activeSelf && !m_destroyed && !m_asset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && Alive(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return m_components.FindAll(c => type.IsInstanceOfType(c) && Alive(c)).ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
        }

        /// <summary>This object's and its descendants' components of that type, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy || m_asset)
            {
                found.AddRange(GetComponents<T>());
                foreach (Transform child in transform.m_children)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.Send(this, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Engine.Broadcast(this, methodName, null, false, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Engine.Broadcast(this, methodName, parameter, true, options);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
