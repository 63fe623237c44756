// Stands in for the Unity engine (UnityEngine): the native side of the object model (AddComponent, Awake/OnEnable/OnDisable/OnDestroy,
// destruction, message calls by reflection). Internal to the stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Finds a method by name on the type or its bases (any visibility), with argCount parameters (-1: 0 or 1).
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out var m)) return m;
                m = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(Flags))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                        int n = mi.GetParameters().Length;
                        if (argCount >= 0 ? n == argCount : n <= 1) { m = mi; break; }
                    }
                    if (m == null && argCount == 0)
                        foreach (var mi in t.GetMethods(Flags))
                            if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().All(p => p.IsOptional)) { m = mi; break; }
                    if (m != null) break;
                }
                s_Methods[key] = m;
                return m;
            }
        }

        internal static object Call(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            return Invoke(m, target, m.GetParameters().Length == 0 ? null : m.GetParameters().Select(p => p.DefaultValue).ToArray());
        }
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            int steps = CoroutineRunner.s_Steps;
            CoroutineRunner.s_Steps = 0;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            catch (Exception e) { Debug.LogException(e); return null; }
            finally { CoroutineRunner.s_Steps = steps; }
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), methodName, value == null ? -1 : 1) ?? FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                any = true;
                var ps = m.GetParameters();
                Invoke(m, c, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            return any;
        }

        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
        {
            if (go == null || go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent asking for invalid type " + type); return null; }
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(go, type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && go.GetComponentsNoCreate(rt).FirstOrDefault() == null) AddComponent(go, rt, runLifecycle);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                var existing = go.GetComponentsNoCreate(type).FirstOrDefault();
                if (existing != null) return existing;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_IsPlaceholder) PlaceholderFactory.FillFields(c);
            if (c is MonoBehaviour mb && !go.m_IsAsset)
            {
                PlayerLoopDriver.Register(mb);
                if (runLifecycle && go.activeInHierarchy) Activate(mb);
            }
            return c;
        }

        static Transform ReplaceTransform(GameObject go, Type type)
        {
            var old = go.m_Transform;
            if (type.IsInstanceOfType(old)) return old;
            var tr = (Transform)Activator.CreateInstance(type, true);
            tr.m_GameObject = go;
            tr.m_LocalPosition = old.m_LocalPosition; tr.m_LocalRotation = old.m_LocalRotation; tr.m_LocalScale = old.m_LocalScale;
            tr.m_Parent = old.m_Parent;
            if (old.m_Parent != null) { int i = old.m_Parent.m_Children.IndexOf(old); old.m_Parent.m_Children[i] = tr; }
            else PlayerLoopDriver.RootReplaced(old, tr);
            foreach (var ch in old.m_Children) { ch.m_Parent = tr; tr.m_Children.Add(ch); }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[go.m_Components.IndexOf(old)] = tr;
            go.m_Transform = tr;
            return tr;
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }
        internal static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (go.m_IsAsset) return;
            // children that are inactive themselves are not affected
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (active) { if (go.activeInHierarchy) Activate(mb); }
                else { Deactivate(mb); CoroutineRunner.StopAll(mb); }
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf && !ch.m_Destroyed && ch.m_GameObject.activeInHierarchy == active)
                    HierarchyActiveChanged(ch.m_GameObject, active);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            var go = mb.m_GameObject;
            if (go == null || go.m_IsAsset || mb.m_Destroyed || !go.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb); else Deactivate(mb);
        }

        internal static void AwakeScriptable(ScriptableObject so)
        {
            Call(so, "Awake");
            if (!so.m_Destroyed) { so.m_OnEnableCalled = true; Call(so, "OnEnable"); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not allowed."); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    if (so.m_OnEnableCalled) { so.m_OnEnableCalled = false; Call(so, "OnDisable"); }
                    Call(so, "OnDestroy");
                    so.m_Destroyed = true;
                    break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                CoroutineRunner.StopAll(mb);
                Invoker.Cancel(mb, null);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
            c.m_GameObject?.m_Components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (!go.m_IsAsset && go.activeInHierarchy) DisableTree(go);
            DestroyTree(go);
            var tr = go.m_Transform;
            if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
            else PlayerLoopDriver.RootRemoved(tr);
        }
        static void DisableTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Deactivate(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) DisableTree(ch.m_GameObject);
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    CoroutineRunner.StopAll(mb);
                    Invoker.Cancel(mb, null);
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }
    }
}
