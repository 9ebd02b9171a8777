// Stand-ins for Unity's Animation, ParticleSystem and colliders (renderer/physics): nothing moves
// or collides. An Animation knows its clips (from a view: clips=NAME:SECONDS,...) and which one it
// plays; a particle system knows whether it plays and its start colour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default,
        Once,
        Loop
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>The clips, as a view gives them: NAME:SECONDS separated by commas.</summary>
        public string clips = "";
        public WrapMode wrapMode;

        private Dictionary<string, AnimationState> m_states;

        public string playing { get; private set; }

        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_states == null)
                {
                    m_states = new Dictionary<string, AnimationState>();
                    foreach (string clip in clips.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] parts = clip.Split(':');
                        m_states[parts[0]] = new AnimationState { name = parts[0], length = float.Parse(parts[1], CultureInfo.InvariantCulture) };
                    }
                }
                return m_states;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return States.TryGetValue(name, out state) ? state : null;
            }
        }

        public bool Play(string animation)
        {
            if (this[animation] == null)
            {
                return false;
            }
            playing = animation;
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return States.Values.GetEnumerator();
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>The physics body of a moving object: only the velocity that the host or a test gives it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class MeshCollider : Collider
    {
    }

    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static int Range(int min, int max)
        {
            return s_random.Next(min, max);
        }
    }
}
