// Stand-in for the Unity engine (UnityEngine): behaviours, MonoBehaviour coroutines and invokes, yield instructions.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy)
                {
                    if (value)
                        EngineHost.Activate(behaviour);
                    else
                        EngineHost.Deactivate(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    /// <summary>Base of scripts: receives Unity's messages by name (Awake, OnEnable, Start, Update, ...).</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_EnableSent, m_Started;

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        /// <summary>Started by name, so StopCoroutine(methodName) can stop it.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = EngineHost.FindMethod(GetType(), methodName, Type.EmptyTypes);
            // A name with no matching parameterless method leaves method null, so this throws a
            // NullReferenceException, where Unity logs an error and starts nothing.
            return Begin((IEnumerator)method.Invoke(this, null), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine, methodName);
            EngineHost.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Stops only the routines started by this name with StartCoroutine(string).</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineHost.s_Coroutines.Where(c => c.m_Owner == this && c.m_MethodName == methodName).ToArray())
                c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.s_Coroutines.Where(c => c.m_Owner == this).ToArray())
                c.Stop();
        }

        /// <summary>Calls the named method after the given scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.s_Invokes.Add(new EngineHost.InvokeCall { Owner = this, Method = methodName, At = EngineHost.s_Time + time });
        }

        public void CancelInvoke() { EngineHost.s_Invokes.RemoveAll(i => i.Owner == this); }
        public void CancelInvoke(string methodName) { EngineHost.s_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
    }

    public class YieldInstruction { }

    /// <summary>Waits the given scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Unlike Unity's WaitUntil, this is no CustomYieldInstruction and so no IEnumerator; WaitFor
    /// reads its predicate directly on each frame after the yield.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    }

    /// <summary>
    /// Only isDone exists here; Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_IsDone;
        public bool isDone => m_IsDone;
    }

    /// <summary>A running routine; resumes no earlier than the frame after it yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        readonly IEnumerator m_Routine;
        Func<bool> m_Ready;
        int m_Frame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }

        internal bool IsReady => !m_Done && m_Frame < Time.frameCount && m_Ready();

        internal void Stop()
        {
            m_Done = true;
            EngineHost.s_Coroutines.Remove(this);
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (m_Done)
                return;
            if (!more)
            {
                Stop();
                return;
            }
            m_Frame = Time.frameCount;
            m_Ready = WaitFor(m_Routine.Current);
        }

        Func<bool> WaitFor(object instruction)
        {
            switch (instruction)
            {
                case WaitForSeconds wait:
                    double at = EngineHost.s_Time + wait.m_Seconds;
                    return () => EngineHost.s_Time >= at;
                case WaitUntil until:
                    return until.m_Predicate;
                case AsyncOperation operation:
                    return () => operation.isDone;
                case Coroutine other:
                    return () => other.m_Done;
                case IEnumerator nested:
                    Coroutine child = m_Owner.StartCoroutine(nested);
                    return () => child == null || child.m_Done;
                default:
                    return () => true;
            }
        }
    }
}
