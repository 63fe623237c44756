// Stands in for the Unity engine (UnityEngine): Instantiate's deep copy. The hierarchy and its components are copied;
// serialized fields (public or [SerializeField], Unity's rule) are copied, and references to objects inside the copied
// hierarchy are remapped to the copies, as in Unity. Internal to the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        static readonly object Skip = new object();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                Object copy;
                if (original is ScriptableObject)
                {
                    copy = (Object)Activator.CreateInstance(original.GetType(), true);
                    CopyFields(original, copy, map, typeof(ScriptableObject), 0);
                    copy.m_Name = original.m_Name + "(Clone)";
                    Lifecycle.AwakeScriptable((ScriptableObject)copy);
                }
                else
                {
                    copy = (Object)s_MemberwiseClone.Invoke(original, null);
                    copy.m_InstanceID = 0; copy.EnsureId(); copy.m_Destroyed = false;
                    copy.m_Name = original.m_Name + "(Clone)";
                    PlayerLoopDriver.RegisterAsset(copy);
                }
                return copy;
            }
            var root = CloneTree(srcGo, map);
            root.m_Name = srcGo.m_Name + "(Clone)";
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map, typeof(Component), 0);
            var rt = root.m_Transform;
            var st = srcGo.m_Transform;
            if (pos.HasValue)
            {
                rt.SetParentRaw(parent);
                rt.position = pos.Value; rt.rotation = rot ?? Quaternion.identity;
            }
            else if (parent != null && worldStays)
            {
                Vector3 wp = st.position; Quaternion wr = st.rotation;
                rt.SetParentRaw(parent);
                rt.position = wp; rt.rotation = wr;
            }
            else rt.SetParentRaw(parent);
            if (!root.m_IsAsset && root.activeInHierarchy) Lifecycle.HierarchyActiveChanged(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.m_Name, false, src.m_Transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic;
            go.m_IsPlaceholder = src.m_IsPlaceholder; go.m_PlaceholderDepth = src.m_PlaceholderDepth;
            map[src] = go;
            var st = src.m_Transform; var dt = go.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            map[st] = dt;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                if (nc is MonoBehaviour mb) PlayerLoopDriver.Register(mb);
                map[c] = nc;
            }
            foreach (var ch in st.m_Children)
            {
                if (ch.m_Destroyed) continue;
                var cg = CloneTree(ch.m_GameObject, map);
                cg.m_Transform.SetParentRaw(dt);
            }
            return go;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly && (t.Namespace ?? "").StartsWith("UnityEngine");

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized || f.IsInitOnly) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, Type stopAt, int depth)
        {
            for (var t = src.GetType(); t != null && t != stopAt && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (engine ? f.IsNotSerialized : !IsSerializedField(f)) continue;
                    var v = CopyValue(f.GetValue(src), engine, map, depth);
                    if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, bool engine, Dictionary<object, object> map, int depth)
        {
            // A null value stays null in the copy here; Unity's serializer gives a null field of a
            // plain [Serializable] class, not marked [SerializeReference], a new default instance
            // in the copy.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            var vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string) return v;
            string ns = vt.Namespace ?? "";
            if (vt.IsValueType)
            {
                if (ns.StartsWith("System") || ns.StartsWith("UnityEngine") || depth > 10) return v;
                object copy = RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(v, copy, map, typeof(ValueType), depth + 1);
                return copy;
            }
            if (depth > 10) return engine ? v : Skip;
            if (v is Array a && a.Rank == 1)
            {
                var na = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), engine, map, depth + 1); if (!ReferenceEquals(e, Skip)) na.SetValue(e, i); }
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) { var ce = CopyValue(e, engine, map, depth + 1); nl.Add(ReferenceEquals(ce, Skip) ? null : ce); }
                return nl;
            }
            if (v is Delegate) return engine ? v : Skip;
            // Only engine Objects go through map, so one managed object reached from two
            // [SerializeReference] fields becomes two separate copies here; Unity keeps such
            // shared references shared within the copied object.
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System"))
            {
                object copy;
                try { copy = Activator.CreateInstance(vt, true); } catch { copy = RuntimeHelpers.GetUninitializedObject(vt); }
                CopyFields(v, copy, map, typeof(object), depth + 1);
                return copy;
            }
            return engine ? v : Skip;
        }
    }
}
