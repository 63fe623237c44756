// Stands in for the Unity engine (UnityEngine): UnityEngine.Events, UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }
    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();
        internal List<Delegate> Listeners => m_Listeners ?? (m_Listeners = new List<Delegate>());
        protected void AddDelegate(Delegate d) { if (d != null) Listeners.Add(d); }
        protected void RemoveDelegate(Delegate d)
        {
            if (d == null) return;
            // Only the last-added matching delegate is removed, so a listener added twice stays
            // registered once. Unity's RemoveListener removes every runtime call that has the same
            // target and method.
            int i = Listeners.FindLastIndex(x => x.Equals(d));
            if (i >= 0) Listeners.RemoveAt(i);
        }
        public void RemoveAllListeners() => Listeners.Clear();
        /// <summary>
        /// Persistent listeners never exist in this stub, so the count is always 0, whereas Unity
        /// counts the listeners set up in the Inspector.
        /// </summary>
        public int GetPersistentEventCount() => 0;
        public Object GetPersistentTarget(int index) => null;
        public string GetPersistentMethodName(int index) => null;
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        /// <summary>
        /// Any index gives RuntimeOnly, and the setter above ignores its arguments. Unity keeps a
        /// separate state for each persistent listener.
        /// </summary>
        public UnityEventCallState GetPersistentListenerState(int index) => UnityEventCallState.RuntimeOnly;
        protected void InvokeAll(params object[] args)
        {
            foreach (var d in Listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
        public override string ToString() => base.ToString() + " " + GetType().FullName;
        public static MethodInfo GetValidMethodInfo(object obj, string functionName, Type[] argumentTypes) => obj?.GetType().GetMethod(functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, argumentTypes, null);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke() { foreach (var d in Listeners.ToArray()) { try { ((UnityAction)d)(); } catch (Exception e) { Debug.LogException(e); } } }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0) { foreach (var d in Listeners.ToArray()) { try { ((UnityAction<T0>)d)(arg0); } catch (Exception e) { Debug.LogException(e); } } }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in Listeners.ToArray()) { try { ((UnityAction<T0, T1>)d)(arg0, arg1); } catch (Exception e) { Debug.LogException(e); } } }
    }
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var d in Listeners.ToArray()) { try { ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); } catch (Exception e) { Debug.LogException(e); } } }
    }
    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (var d in Listeners.ToArray()) { try { ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3); } catch (Exception e) { Debug.LogException(e); } } }
    }
}
