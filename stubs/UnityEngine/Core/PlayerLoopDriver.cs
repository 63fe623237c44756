// Stands in for the Unity engine (UnityEngine): the player loop. PlayerLoopDriver is a stand-in-only helper (not Unity API)
// that the host (stubs/Player, tests) calls each frame: Step(deltaTime), Reset(), AllGameObjects, AssetsRoot.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoopDriver
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Transform> s_Roots = new List<Transform>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<WeakReference<Object>> s_Assets = new List<WeakReference<Object>>();
        static readonly List<(Object obj, float due)> s_Delayed = new List<(Object, float)>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<Action> s_NextFrame = new List<Action>();
        static readonly List<Action> s_PhaseEnd = new List<Action>();
        static string s_AssetsRoot;
        static float s_FixedAccum;

        /// <summary>The folder `assets/` (default: searched upward from AppContext.BaseDirectory, then from the current directory).</summary>
        public static string AssetsRoot
        {
            get
            {
                if (s_AssetsRoot == null)
                {
                    s_AssetsRoot = FindAssets(AppContext.BaseDirectory) ?? FindAssets(Directory.GetCurrentDirectory()) ?? Path.Combine(Directory.GetCurrentDirectory(), "assets");
                }
                return s_AssetsRoot;
            }
            set { s_AssetsRoot = value; PlaceholderFactory.ClearCache(); }
        }
        static string FindAssets(string start)
        {
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                var p = Path.Combine(d.FullName, "assets");
                if (Directory.Exists(p)) return p;
            }
            return null;
        }

        /// <summary>Live scene objects (not destroyed, not prefab assets).</summary>
        public static IEnumerable<GameObject> AllGameObjects => s_GameObjects.Where(g => !g.m_Destroyed).ToArray();
        /// <summary>Live root objects in sibling order.</summary>
        public static IEnumerable<GameObject> RootGameObjects => s_Roots.Where(t => !t.m_Destroyed).Select(t => t.m_GameObject).ToArray();
        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void Register(GameObject go) { s_GameObjects.Add(go); s_Roots.Add(go.m_Transform); }
        internal static void Register(MonoBehaviour mb) { if (!mb.m_Registered) { mb.m_Registered = true; s_Behaviours.Add(mb); } }
        internal static void RegisterAsset(Object o) { s_Assets.Add(new WeakReference<Object>(o)); }
        internal static IEnumerable<Object> LiveAssets()
        {
            foreach (var w in s_Assets.ToArray()) if (w.TryGetTarget(out var o) && !o.m_Destroyed) yield return o;
        }
        internal static void RootAdded(Transform t) { if (!t.m_GameObject.m_IsAsset && !t.m_Destroyed && !s_Roots.Contains(t)) s_Roots.Add(t); }
        internal static void RootRemoved(Transform t) { if (!t.m_GameObject.m_IsAsset) s_Roots.Remove(t); }
        internal static void RootReplaced(Transform old, Transform now) { int i = s_Roots.IndexOf(old); if (i >= 0) s_Roots[i] = now; }
        internal static int RootIndex(Transform t) => Math.Max(0, s_Roots.Where(r => !r.m_Destroyed).ToList().IndexOf(t));
        internal static void SetRootIndex(Transform t, int index)
        {
            if (!s_Roots.Remove(t)) return;
            s_Roots.Insert(Math.Max(0, Math.Min(index, s_Roots.Count)), t);
        }
        internal static IEnumerable<MonoBehaviour> Behaviours => s_Behaviours.Where(b => !b.m_Destroyed).ToArray();

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) s_Delayed.Add((obj, Time.time + t));
            else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }
        /// <summary>Runs an action at the start of the next Step (used by async operations).</summary>
        internal static void RunNextFrame(Action a) { lock (s_NextFrame) s_NextFrame.Add(a); }
        /// <summary>Runs an action when the frame's phase that asks for it (Update, coroutines, LateUpdate) ends, or at the
        /// start of the next frame when asked outside one (used by async loads).</summary>
        internal static void RunAtPhaseEnd(Action a) { lock (s_PhaseEnd) s_PhaseEnd.Add(a); }
        static void EndPhase(List<Action> actions)
        {
            Action[] now;
            lock (actions) { now = actions.ToArray(); actions.Clear(); }
            foreach (var a in now) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
        }

        /// <summary>One frame: Time, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, destruction.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Action[] next;
            lock (s_NextFrame) { next = s_NextFrame.ToArray(); s_NextFrame.Clear(); }
            foreach (var a in next) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
            EndPhase(s_PhaseEnd);
            SceneManagement.SceneManager.ProcessPending();
            for (int i = s_Delayed.Count - 1; i >= 0; i--)
                if (Time.time >= s_Delayed[i].due) { ScheduleDestroy(s_Delayed[i].obj, 0f); s_Delayed.RemoveAt(i); }

            var list = s_Behaviours.ToArray();
            foreach (var mb in list)
            {
                if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                if (Lifecycle.Call(mb, "Start") is IEnumerator e && mb.isActiveAndEnabled) mb.StartCoroutine(e);
            }
            s_FixedAccum += Time.deltaTime;
            int n = 0;
            while (s_FixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && n++ < 5)
            {
                s_FixedAccum -= Time.fixedDeltaTime;
                CallAll(list, "FixedUpdate");
            }
            if (n >= 5) s_FixedAccum = 0f;
            Physics.SimulateTriggers();
            CallAll(list, "Update");
            Animation.Tick();
            Animator.Tick();
            EndPhase(s_PhaseEnd);
            Invoker.Tick();
            CoroutineRunner.Tick(0);
            EndPhase(s_PhaseEnd);
            CallAll(s_Behaviours.ToArray(), "LateUpdate");
            EndPhase(s_PhaseEnd);
            // What Update and LateUpdate destroyed is gone before rendering, so before OnGUI.
            DestroyPending();
            // OnGUI runs once for each input event of the frame (Event.current a KeyDown or KeyUp
            // with its keyCode), then for the frame's Layout event.
            foreach (var e in Input.KeyEvents())
            {
                Event.current = e;
                CallAll(s_Behaviours.ToArray(), "OnGUI");
            }
            Event.current = new Event();
            CallAll(s_Behaviours.ToArray(), "OnGUI");
            CoroutineRunner.Tick(2);
            DestroyPending();
            Input.EndFrame();
        }

        static void CallAll(MonoBehaviour[] list, string method)
        {
            foreach (var mb in list)
            {
                if (!mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                var m = Lifecycle.FindMethod(mb.GetType(), method, 0);
                if (m != null) Lifecycle.Invoke(m, mb, m.GetParameters().Length == 0 ? null : m.GetParameters().Select(p => p.DefaultValue).ToArray());
            }
        }

        internal static void DestroyPending()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var l = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in l) Lifecycle.DestroyNow(o);
            }
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Roots.RemoveAll(t => t.m_Destroyed);
            s_Assets.RemoveAll(w => !w.TryGetTarget(out var o) || o.m_Destroyed);
        }

        /// <summary>Calls OnApplicationQuit on every behaviour (Application.Quit does this too).</summary>
        public static void SendApplicationQuit()
        {
            foreach (var mb in Behaviours) Lifecycle.Call(mb, "OnApplicationQuit");
        }
        /// <summary>Sends OnApplicationPause(bool) / OnApplicationFocus(bool) to every behaviour.</summary>
        public static void SendApplicationPause(bool paused) { foreach (var mb in Behaviours) Lifecycle.SendMessageTo(mb.m_GameObject, "OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focus) { foreach (var mb in Behaviours) Lifecycle.SendMessageTo(mb.m_GameObject, "OnApplicationFocus", focus); }

        // ---- device input fed by the host ----
        /// <summary>Presses a key for one frame (down at the next Step, up at the one after).</summary>
        public static void PressKey(KeyCode key) => Input.PressOnce(key);
        /// <summary>Holds (true) or releases (false) a key from the next Step on.</summary>
        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);
        public static void SetInputString(string text) => Input.SetInputString(text);

        /// <summary>Clears every object, coroutine, invoke and timer (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in s_GameObjects) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            s_GameObjects.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_Assets.Clear();
            s_Delayed.Clear(); s_PendingDestroy.Clear();
            lock (s_NextFrame) s_NextFrame.Clear();
            lock (s_PhaseEnd) s_PhaseEnd.Clear();
            CoroutineRunner.Clear(); Invoker.Clear();
            s_FixedAccum = 0f; QuitRequested = false;
            Time.ResetClock();
            Input.ResetState();
            SceneManagement.SceneManager.ResetState();
            PlaceholderFactory.ClearCache();
        }
    }
}
