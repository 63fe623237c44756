// Stands in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (coroutines, Invoke) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public bool TryGetComponent(Type type, out Component component) => m_GameObject.TryGetComponent(type, out component);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
        public void GetComponents(Type type, List<Component> results) => m_GameObject.GetComponents(type, results);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t);
        public Component GetComponentInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => m_GameObject.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInChildren(includeInactive, results);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
        public Component GetComponentInParent(Type t, bool includeInactive) => m_GameObject.GetComponentInParent(t, includeInactive);
        public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInParent(includeInactive, results);
        public Component[] GetComponentsInParent(Type t, bool includeInactive = false) => m_GameObject.GetComponentsInParent(t, includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName) => m_GameObject.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => m_GameObject.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && !m_Destroyed && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnableCalled, m_Started, m_Registered;

        public bool useGUILayout { get; set; } = true;
        public bool runInEditMode { get; set; }
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return CoroutineRunner.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            return r == null ? null : CoroutineRunner.Start(this, r, methodName);
        }
        [Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => CoroutineRunner.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => CoroutineRunner.Stop(this, routine);
        public void StopCoroutine(string methodName) => CoroutineRunner.Stop(this, methodName);
        public void StopAllCoroutines() => CoroutineRunner.StopAll(this);

        public void Invoke(string methodName, float time) => Invoker.Add(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invoker.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => Invoker.Cancel(this, null);
        public void CancelInvoke(string methodName) => Invoker.Cancel(this, methodName);
        public bool IsInvoking() => Invoker.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Invoker.IsInvoking(this, methodName);
    }

    public class ScriptableObject : Object
    {
        internal bool m_OnEnableCalled;
        /// <summary>
        /// Constructing with new registers the asset without any message here, whereas Unity logs a
        /// warning that a ScriptableObject must be created through CreateInstance rather than new.
        /// </summary>
        public ScriptableObject() { PlayerLoopDriver.RegisterAsset(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(string className)
        {
            var t = PlaceholderFactory.FindType(className);
            return t == null ? null : CreateInstance(t);
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            // Unity's serializer gives a new instance empty arrays and lists, never null ones.
            for (var t = type; t != null && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (f.GetValue(so) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        if (f.FieldType.IsArray) f.SetValue(so, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                        else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(so, Activator.CreateInstance(f.FieldType));
                    }
            Lifecycle.AwakeScriptable(so);
            return so;
        }
        [Obsolete] public void SetDirty() { }
    }
}
