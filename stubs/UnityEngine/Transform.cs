// Stand-in for UnityEngine.Transform (engine): parent and children, lookup by path, and a plain
// placement rule: position = parent position + local position; scale and angles are stored.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        /// <summary>
        /// Here localRotation is a plain field, not kept in step with localEulerAngles, unlike
        /// Unity, where setting one changes the other.
        /// </summary>
        public Quaternion localRotation;

        /// <summary>
        /// Here right and up are fixed world axes whatever the angles, unlike Unity, where both
        /// turn with the object's rotation.
        /// </summary>
        public Vector3 right { get { return Vector3.right; } }

        /// <summary>The direction the object faces on the ground: turned by its (and its parents') y angle.</summary>
        public Vector3 forward
        {
            get
            {
                float yaw = eulerAngles.y * (float)Math.PI / 180f;
                return new Vector3((float)Math.Sin(yaw), 0f, (float)Math.Cos(yaw));
            }
        }
        public Vector3 up { get { return Vector3.up; } }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                bool wasActive = gameObject.activeInHierarchy;
                if (m_parent != null)
                {
                    m_parent.m_children.Remove(this);
                }
                m_parent = value;
                if (value != null)
                {
                    value.m_children.Add(this);
                }
                position = world;
                Engine.ActiveChanged(gameObject, wasActive);
            }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        /// <summary>
        /// Here the world position is the sum of parent offsets, ignoring the parents' rotation and
        /// scale, unlike Unity, where the parent's full transform applies.
        /// </summary>
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return m_parent == null ? localEulerAngles : m_parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_parent == null ? value : value - m_parent.eulerAngles; }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>Finds a descendant by a path of child names separated by '/', inactive ones included.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.name == part && Alive(child))
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }
    }
}
