// Stand-in for UnityEngine.Object (engine): the base of every scene object. A destroyed object
// compares equal to null and tests false, as in Unity.
namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        private string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool Alive(Object o)
        {
            return (object)o != null && !o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool a = Alive(x), b = Alive(y);
            return (a && b) ? ReferenceEquals(x, y) : a == b;
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : (other == null && !Alive(this));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Copies an object (a view's template or a scene object) with its children into the scene.</summary>
        public static Object Instantiate(Object original)
        {
            if (!Alive(original))
            {
                throw new System.ArgumentException("The Object you want to instantiate is null.");
            }
            System.Collections.Generic.Dictionary<Object, Object> map = new System.Collections.Generic.Dictionary<Object, Object>();
            GameObject copy = View.Copy(original is Component ? ((Component)original).gameObject : (GameObject)original, map);
            copy.name += "(Clone)";
            return map[original];
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        /// <summary>The live objects of that type on active objects, in the order they were made.</summary>
        public static Object[] FindObjectsOfType(System.Type type)
        {
            System.Collections.Generic.List<Object> found = new System.Collections.Generic.List<Object>();
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go))
                    {
                        found.Add(go);
                    }
                    found.AddRange(go.GetComponents(type));
                }
            }
            // Typed as asked, so the caller may cast it to an array of that type, as in Unity.
            Object[] typed = (Object[])System.Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null)
            {
                go.transform.root.gameObject.m_keepOnLoad = true;
            }
        }
    }
}
