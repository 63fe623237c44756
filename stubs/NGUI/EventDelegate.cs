// Stands in for NGUI: EventDelegate (callback lists run by buttons, toggles, inputs, tweens).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        public Type expectedType = typeof(void);
        public bool cached = false;
        object mValue;
        public Parameter() { }
        public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; }
        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                // Unlike NGUI, which looks the field or property up once and then sets cached,
                // this stub never sets cached and does the reflection lookup on every read.
                if (obj != null && !string.IsNullOrEmpty(this.field))
                {
                    const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    var fi = obj.GetType().GetField(this.field, f);
                    if (fi != null) return fi.GetValue(obj);
                    var pi = obj.GetType().GetProperty(this.field, f);
                    if (pi != null) return pi.GetValue(obj, null);
                }
                return obj;
            }
            set { mValue = value; }
        }
        public Type type => mValue != null ? mValue.GetType() : (obj == null ? typeof(void) : obj.GetType());
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot = false;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get => mTarget; set { mTarget = value; mCallback = null; } }
    public string methodName { get => mMethodName; set { mMethodName = value; mCallback = null; } }
    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
            {
                var mi = FindMethod();
                int n = mi != null ? mi.GetParameters().Length : 0;
                mParameters = new Parameter[n];
                for (int i = 0; i < n; ++i) mParameters[i] = new Parameter();
            }
            return mParameters;
        }
    }
    public bool isValid => mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName));
    public bool isEnabled
    {
        get
        {
            if (mCallback != null) return !(mCallback.Target is Behaviour b) || b.enabled;
            return mTarget != null && mTarget.enabled;
        }
    }

    public void Set(Callback call)
    {
        Clear();
        if (call == null) return;
        mCallback = call;
        if (call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; }
    }
    public void Set(MonoBehaviour target, string methodName)
    {
        Clear();
        mTarget = target;
        mMethodName = methodName;
    }
    public void Clear() { mTarget = null; mMethodName = null; mParameters = null; mCallback = null; }

    MethodInfo FindMethod()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        const BindingFlags f = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
            foreach (var mi in t.GetMethods(f | BindingFlags.DeclaredOnly))
                if (mi.Name == mMethodName) return mi;
        return null;
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            if (mCallback.Target is Object o && o == null) return false;
            mCallback();
            return true;
        }
        if (mTarget == null) return false;
        var m = FindMethod();
        if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
        var ps = m.GetParameters();
        object[] args = null;
        if (ps.Length > 0)
        {
            var given = parameters;
            args = new object[ps.Length];
            for (int i = 0; i < ps.Length; ++i)
            {
                object v = given != null && i < given.Length && given[i] != null ? given[i].value : null;
                args[i] = v ?? (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
            }
        }
        try { m.Invoke(m.IsStatic ? null : mTarget, args); }
        catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw(); }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback cb)
        {
            if (cb.Equals(mCallback)) return true;
            return cb.Target is MonoBehaviour mb && mTarget == mb && mMethodName == cb.Method.Name && mCallback == null;
        }
        if (obj is EventDelegate del)
        {
            if (mCallback != null || del.mCallback != null) return Equals(mCallback, del.mCallback) && mCallback != null;
            return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
        }
        return false;
    }
    public override int GetHashCode() => mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
    public override string ToString() => mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : (mCallback != null ? mCallback.Method.Name : "[delegate]");

    // Runs every delegate in the list; one-shot delegates are removed after running.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }
    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (var del in list) if (del != null && del.isValid) return true;
        return false;
    }
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (var d in list) if (d != null && d.Equals(callback)) return d;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) => Add(list, ev, ev != null && ev.oneShot);
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        if (ev.mCallback == null && ev.mTarget == null && string.IsNullOrEmpty(ev.mMethodName)) return;
        foreach (var d in list) if (d != null && d.Equals(ev)) return;
        var copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCallback = ev.mCallback, oneShot = oneShot };
        if (ev.mParameters != null) copy.mParameters = (Parameter[])ev.mParameters.Clone();
        list.Add(copy);
    }
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}
