// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds,
// CustomYieldInstruction, AsyncOperation and ResourceRequest. Engine steps each coroutine once a
// frame: null or a number waits a frame, WaitForSeconds waits game time, AsyncOperation until done,
// CustomYieldInstruction while keepWaiting, a nested IEnumerator runs as a sub-coroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_ResumeAt;
        int m_LastFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal bool Ready()
        {
            if (Time.frameCount <= m_LastFrame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time >= m_ResumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.m_Done;
                default: return true;
            }
        }

        internal void Step()
        {
            m_LastFrame = Time.frameCount;
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                m_Wait = y;
                if (y is WaitForSeconds w) { m_ResumeAt = Time.time + w.m_Seconds; return; }
                if (y is CustomYieldInstruction || y is AsyncOperation || y is Coroutine) return;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                return;
            }
        }
    }
}
