// Stands in for the Unity engine (UnityEngine): Object, the base of every engine object (destroyed-equals-null,
// Instantiate as a deep copy of the hierarchy, Destroy at the end of the frame, DestroyImmediate, Find*).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_DontDestroyOnLoad;
        internal string m_Name = "";

        public Object() { m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId); }
        internal void EnsureId() { if (m_InstanceID == 0) m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId); }

        public string name
        {
            get => this is Component c && c.m_GameObject is GameObject g ? g.m_Name : m_Name;
            set { if (this is Component c && c.m_GameObject is GameObject g) g.m_Name = value ?? ""; else m_Name = value ?? ""; }
        }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { EnsureId(); return m_InstanceID; }
        public override int GetHashCode() { EnsureId(); return m_InstanceID; }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        static bool CompareBaseObjects(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an && bn) return true;
            if (an || bn) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => ObjectCloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => ObjectCloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => ObjectCloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ObjectCloner.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => ObjectCloner.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)ObjectCloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)ObjectCloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)ObjectCloner.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)ObjectCloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)ObjectCloner.Clone(original, parent, true, position, rotation);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoopDriver.ScheduleDestroy(obj, t);
        }
        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so an asset is destroyed either way;
        /// Unity refuses to destroy an asset and logs an error unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Lifecycle.DestroyNow(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a GameObject that is not a root, this stub marks its root instead; Unity applies
            // DontDestroyOnLoad only to root GameObjects and logs a warning for a child, which it
            // does not keep.
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            else target.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive) => FindAll(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => FindAll(type, includeInactive).ToArray();
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                foreach (var go in PlayerLoopDriver.AllGameObjects)
                    if (includeInactive || go.activeInHierarchy) yield return go;
                yield break;
            }
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                foreach (var go in PlayerLoopDriver.AllGameObjects)
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    foreach (var c in go.m_Components.ToArray())
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
                yield break;
            }
            foreach (var o in PlayerLoopDriver.LiveAssets())
                if (type.IsInstanceOfType(o)) yield return o;
        }
    }
}
