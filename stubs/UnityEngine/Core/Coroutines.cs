// Stands in for the Unity engine (UnityEngine): coroutines, yield instructions, AsyncOperation and Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntil = -1f; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitKind;        // 0 next frame, 1 seconds, 2 end of frame, 3 coroutine, 4 async op
        internal float m_ResumeTime;
        internal int m_YieldFrame;
        internal object m_Target;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;
        internal bool m_IsDone;
        internal float m_Progress;
        public bool isDone => m_IsDone;
        public float progress => m_IsDone ? 1f : m_Progress;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (m_IsDone) value?.Invoke(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        internal void SetDone()
        {
            if (m_IsDone) return;
            m_IsDone = true; m_Progress = 1f;
            var c = m_Completed; m_Completed = null;
            try { c?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    internal static class CoroutineRunner
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();
        internal static int s_Steps;
        /// <summary>Whether a coroutine's own step runs now, not a message (Awake, Update, ...) that it set off (async loads
        /// asked there finish at once).</summary>
        internal static bool InStep => s_Steps > 0;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_GameObject == null || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy || owner.m_GameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Run(co);
            return co;
        }

        static void Run(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                var top = co.m_Stack.Peek();
                bool moved;
                s_Steps++;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                finally { s_Steps--; }
                if (co.m_Done) return;
                if (!moved) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                co.m_Target = null;
                co.m_YieldFrame = Time.frameCount;
                switch (cur)
                {
                    case null: co.m_WaitKind = 0; return;
                    case WaitForSeconds w: co.m_WaitKind = 1; co.m_ResumeTime = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: co.m_WaitKind = 2; return;
                    // WaitForFixedUpdate is handled like a plain next-frame yield, resuming after
                    // the following Update, whereas Unity resumes it after the next FixedUpdate
                    // physics step.
                    case WaitForFixedUpdate _: co.m_WaitKind = 0; return;
                    case Coroutine c: co.m_WaitKind = 3; co.m_Target = c; return;
                    case AsyncOperation op: co.m_WaitKind = 4; co.m_Target = op; return;
                    case IEnumerator e: co.m_Stack.Push(e); continue;
                    default: co.m_WaitKind = 0; return;
                }
            }
        }

        static void Finish(Coroutine co) { co.m_Done = true; }

        // phase 0: after Update; phase 2: end of frame
        internal static void Tick(int phase)
        {
            var list = s_All.ToArray();
            foreach (var co in list)
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                bool ready;
                switch (co.m_WaitKind)
                {
                    case 0: ready = phase == 0 && Time.frameCount > co.m_YieldFrame; break;
                    case 1: ready = phase == 0 && Time.time >= co.m_ResumeTime; break;
                    case 2: ready = phase == 2; break;
                    case 3: ready = phase == 0 && ((Coroutine)co.m_Target).m_Done; break;
                    case 4: ready = phase == 0 && ((AsyncOperation)co.m_Target).isDone; break;
                    default: ready = phase == 0; break;
                }
                if (ready) Run(co);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (var co in s_All) if (co.m_Owner == (object)owner && co.m_Routine == routine) co.m_Done = true;
        }
        /// <summary>
        /// The owner argument is ignored, so any MonoBehaviour can stop any Coroutine handle,
        /// whereas Unity only stops a coroutine through the MonoBehaviour that started it.
        /// </summary>
        internal static void Stop(MonoBehaviour owner, Coroutine routine) { if (routine != null) routine.m_Done = true; }
        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (var co in s_All) if (co.m_Owner == (object)owner && co.m_MethodName == name) co.m_Done = true;
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_All) if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }
        internal static void Clear() { foreach (var co in s_All) co.m_Done = true; s_All.Clear(); }
    }

    internal static class Invoker
    {
        class Entry { public MonoBehaviour Owner; public string Method; public float Due; public float Repeat; public bool Dead; }
        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            // A repeat rate of exactly zero is rejected with a logged error here, and tiny or
            // negative rates pass. Unity instead treats InvokeRepeating with zero as a single
            // Invoke, and throws for other rates at or below 0.00001. Invoke itself passes -1, so
            // it never reaches this error.
            if (repeat == 0f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)"); return; }
            s_Entries.Add(new Entry { Owner = owner, Method = method, Due = Time.time + Math.Max(0f, time), Repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in s_Entries) if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) e.Dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var e in s_Entries) if (!e.Dead && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) return true;
            return false;
        }
        internal static void Tick()
        {
            foreach (var e in s_Entries.ToArray())
            {
                if (e.Dead) continue;
                if (e.Owner.m_Destroyed) { e.Dead = true; continue; }
                if (Time.time < e.Due) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat; else e.Dead = true;
                if (!e.Owner.m_GameObject.activeInHierarchy && e.Repeat > 0f) continue;
                var m = Lifecycle.FindMethod(e.Owner.GetType(), e.Method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called."); e.Dead = true; continue; }
                Lifecycle.Invoke(m, e.Owner, null);
            }
            s_Entries.RemoveAll(e => e.Dead);
        }
        internal static void Clear() => s_Entries.Clear();
    }
}
