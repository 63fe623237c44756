// Stands in for the Unity engine (UnityEngine): GameObject, its components, activation, tags, layers, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;          // a prefab/asset: not in the scene, no lifecycle
        internal bool m_IsPlaceholder;    // blank stand-in object: Find/GetComponent create on demand
        internal int m_PlaceholderDepth;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) if (t != typeof(Transform)) AddComponent(t);
        }
        internal GameObject(string name, bool asset, Type transformType)
        {
            m_Name = name ?? "";
            m_IsAsset = asset;
            var tr = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform), true);
            tr.m_GameObject = this;
            m_Transform = tr;
            m_Components.Add(tr);
            if (!asset) PlayerLoopDriver.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any int is stored here, whereas Unity refuses a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Null or empty becomes Untagged, and any other string is stored as it is. Unity throws
        /// when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        /// <summary>
        /// A plain string comparison: an undefined tag simply gives false here, while Unity also
        /// logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;
        public SceneManagement.Scene scene => m_DontDestroyOnLoad || (m_Transform.root.gameObject.m_DontDestroyOnLoad) ? SceneManagement.SceneManager.DontDestroyScene
            : SceneManagement.SceneManager.Get(m_Transform.root.gameObject.m_SceneHandle) != null ? new SceneManagement.Scene { m_Handle = m_Transform.root.gameObject.m_SceneHandle }
            : SceneManagement.SceneManager.GetActiveScene();
        internal int m_SceneHandle;       // the scene that a root object of a loaded scene belongs to (0: the active one)

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now && !m_IsAsset && !m_Destroyed) Lifecycle.HierarchyActiveChanged(this, now);
        }
        [Obsolete] public void SetActiveRecursively(bool state) { SetActive(state); foreach (Transform c in m_Transform) c.gameObject.SetActiveRecursively(state); }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => Lifecycle.AddComponent(this, componentType, true);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// Unity's GetComponent only looks. Here, on a placeholder object that is not destroyed, a
        /// miss adds a new component of the asked concrete, non-generic Component type and returns
        /// it, so a placeholder rarely yields null.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            // A NavMeshAgent is one that the code adds itself after looking for it (RoomBase.AddCharacterAI), not one a
            // prefab holds: a placeholder does not make one on demand.
            if (m_IsPlaceholder && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
                && type != typeof(AI.NavMeshAgent))
                return AddComponent(type);
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponentNoCreate<T>(); return component != null; }
        public bool TryGetComponent(Type type, out Component component) { component = GetComponentsNoCreate(type).FirstOrDefault(); return component != null; }
        internal T GetComponentNoCreate<T>() => (T)(object)GetComponentsNoCreate(typeof(T)).FirstOrDefault();
        internal IEnumerable<Component> GetComponentsNoCreate(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => GetComponentsNoCreate(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => GetComponentsNoCreate(type).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsNoCreate(typeof(T)).Cast<T>()); }
        public void GetComponents(Type type, List<Component> results) { results.Clear(); results.AddRange(GetComponentsNoCreate(type)); }

        internal void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            into.AddRange(GetComponentsNoCreate(type));
            if (firstOnly && into.Count > 0) return;
            foreach (var child in m_Transform.m_Children.ToArray())
            {
                if (child.m_Destroyed) continue;
                child.m_GameObject.CollectInChildren(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>(); CollectInChildren(type, includeInactive, l, true); return l.FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<Component>(); CollectInChildren(typeof(T), includeInactive, l, false); return l.Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); CollectInChildren(type, includeInactive, l, false); return l.ToArray(); }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.GetComponentsNoCreate(type).FirstOrDefault();
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInParent<T>(includeInactive)); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy) l.AddRange(t.m_GameObject.GetComponentsNoCreate(type));
            return l.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = Lifecycle.SendMessageTo(this, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (var t = m_Transform; t != null; t = t.m_Parent) any |= Lifecycle.SendMessageTo(t.m_GameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(this, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy) return false;
            bool any = Lifecycle.SendMessageTo(go, methodName, parameter);
            foreach (var c in go.m_Transform.m_Children.ToArray()) any |= Broadcast(c.m_GameObject, methodName, parameter);
            return any;
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name.StartsWith("/");
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (var go in PlayerLoopDriver.AllGameObjects)
            {
                if (go.m_Name != first || !go.activeInHierarchy) continue;
                if (rootOnly && go.m_Transform.m_Parent != null) continue;
                if (rest == null) return go;
                var t = go.m_Transform.FindNoCreate(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag gives null here, and an empty array in FindGameObjectsWithTag, whereas
        /// Unity throws a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoopDriver.AllGameObjects.FirstOrDefault(g => g.m_Tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoopDriver.AllGameObjects.Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// Only a Transform is made, named after the primitive type. Unity's primitive also gets a
        /// MeshFilter, a MeshRenderer and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
