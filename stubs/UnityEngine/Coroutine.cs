// Stand-in for Unity's coroutines and yield instructions (engine): a coroutine resumes after the
// frame's Update once what it yielded is done (null: the next frame; WaitForSeconds: scaled time;
// a Coroutine or IEnumerator: when that finishes; AsyncOperation and WWW: when done).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// An AsyncOperation is always done in this stub, so yielding one only waits until the next
        /// Step, unlike Unity, where isDone turns true only when the operation finishes.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        private readonly IEnumerator m_routine;
        private object m_wait;
        private float m_waitUntil;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        private bool Waiting()
        {
            if (m_wait is WaitForSeconds)
            {
                return Time.time < m_waitUntil;
            }
            if (m_wait is Coroutine)
            {
                return !((Coroutine)m_wait).m_done;
            }
            if (m_wait is AsyncOperation)
            {
                return !((AsyncOperation)m_wait).isDone;
            }
            if (m_wait is WWW)
            {
                return !((WWW)m_wait).isDone;
            }
            return false;
        }

        internal void Step()
        {
            if (m_done)
            {
                return;
            }
            if (!Object.Alive(m_owner) || !m_owner.gameObject.activeInHierarchy)
            {
                m_done = true;
                return;
            }
            if (Waiting())
            {
                return;
            }
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                m_done = true;
                return;
            }
            m_wait = m_routine.Current;
            if (m_wait is WaitForSeconds)
            {
                m_waitUntil = Time.time + ((WaitForSeconds)m_wait).m_seconds;
            }
            else if (m_wait is IEnumerator)
            {
                m_wait = m_owner.StartCoroutine((IEnumerator)m_wait);
            }
        }
    }
}
