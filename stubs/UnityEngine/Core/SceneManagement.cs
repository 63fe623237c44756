// Stands in for the Unity engine (UnityEngine): UnityEngine.SceneManagement, the scenes. Scenes are engine assets with no content here:
// loading one (at the next frame) destroys the objects not kept by DontDestroyOnLoad (Single mode) and raises sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene values are handles into SceneManager's static table, so every Scene property reads the
    /// shared table and goes invalid once its entry is removed. Loads are only queued here and take
    /// effect when ProcessPending runs, or at once through LoadNow. A Single load destroys every
    /// root not kept by DontDestroyOnLoad, drops every other scene, then raises sceneLoaded and
    /// activeSceneChanged. Unloads destroy the scene's roots at once and remove its entry one frame
    /// later. A loaded scene's root objects are blank placeholders listed in scenes.txt, not read
    /// from scene assets.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }
    public enum LocalPhysicsMode { None = 0, Physics2D = 1, Physics3D = 2 }
    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode { get; set; }
        public LocalPhysicsMode localPhysicsMode { get; set; }
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; localPhysicsMode = LocalPhysicsMode.None; }
    }
    public struct CreateSceneParameters { public LocalPhysicsMode localPhysicsMode { get; set; } }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        public int handle => m_Handle;
        internal SceneManager.SceneData Data => SceneManager.Get(m_Handle);
        public string name { get => Data?.Name; set { if (Data != null) Data.Name = value; } }
        /// <summary>
        /// The path is built from the name under a fixed folder, whereas Unity returns the path of
        /// the actual scene asset.
        /// </summary>
        public string path => Data == null ? null : "Assets/Scenes/" + Data.Name + ".unity";
        public int buildIndex => Data?.BuildIndex ?? -1;
        public bool isLoaded => Data != null && Data.Loaded;
        public bool isDirty => false;
        public bool isSubScene { get; set; }
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => Data != null;
        public GameObject[] GetRootGameObjects()
        {
            var h = m_Handle;
            return PlayerLoopDriver.RootGameObjects.Where(g => g.scene.m_Handle == h).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public bool Equals(Scene other) => other.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal class SceneData { public string Name; public int BuildIndex; public bool Loaded, Unloading; }
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static int s_NextHandle = 1, s_Active, s_DontDestroy;
        static readonly List<(string name, int index, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, int, LoadSceneMode, AsyncOperation)>();

        /// <summary>Build settings stand-in: scene names by build index (the first is the scene the player starts in).</summary>
        public static List<string> BuildScenes { get; } = new List<string> { "GameMain" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() { ResetState(); }
        internal static void ResetState()
        {
            s_Scenes.Clear(); s_Pending.Clear();
            s_DontDestroy = NewScene("DontDestroyOnLoad", -1);
            s_Active = NewScene(BuildScenes.Count > 0 ? BuildScenes[0] : "GameMain", 0);
        }
        static int NewScene(string name, int index) { int h = s_NextHandle++; s_Scenes[h] = new SceneData { Name = name, BuildIndex = index, Loaded = true }; return h; }
        internal static SceneData Get(int h) => s_Scenes.TryGetValue(h, out var d) ? d : null;
        internal static Scene DontDestroyScene => new Scene { m_Handle = s_DontDestroy };

        public static int sceneCount => s_Scenes.Count - 1;
        public static int sceneCountInBuildSettings => BuildScenes.Count;
        public static Scene GetActiveScene() => new Scene { m_Handle = s_Active };
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            var old = GetActiveScene(); s_Active = scene.m_Handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene { m_Handle = s_Scenes.Keys.Where(k => k != s_DontDestroy).ElementAtOrDefault(index) };
        // A scene that is being unloaded is no longer found by its name (a new copy of it may be loading).
        public static Scene GetSceneByName(string name) => new Scene { m_Handle = s_Scenes.FirstOrDefault(kv => kv.Key != s_DontDestroy && !kv.Value.Unloading && kv.Value.Name == name).Key };
        public static Scene GetSceneByPath(string scenePath) => GetSceneByName(System.IO.Path.GetFileNameWithoutExtension(scenePath));
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene { m_Handle = s_Scenes.FirstOrDefault(kv => kv.Key != s_DontDestroy && kv.Value.BuildIndex == buildIndex).Key };
        public static Scene CreateScene(string sceneName) => new Scene { m_Handle = NewScene(sceneName, -1) };
        public static Scene CreateScene(string sceneName, CreateSceneParameters parameters) => CreateScene(sceneName);
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (go != null && scene.m_Handle == s_DontDestroy) Object.DontDestroyOnLoad(go); else if (go != null) { go.m_DontDestroyOnLoad = false; go.m_SceneHandle = scene.m_Handle; } }
        /// <summary>
        /// In this stub the call does nothing and returns true, whereas Unity moves the source
        /// scene's objects into the destination scene and unloads the source.
        /// </summary>
        public static bool MergeScenes(Scene sourceScene, Scene destinationScene) => true;

        public static void LoadScene(string sceneName) => Queue(sceneName, -1, LoadSceneMode.Single, null);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, -1, mode, null);
        /// <summary>
        /// This returns an invalid default Scene, whereas Unity returns the scene that is being
        /// loaded.
        /// </summary>
        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters) { Queue(sceneName, -1, parameters.loadSceneMode, null); return default; }
        public static void LoadScene(int sceneBuildIndex) => Queue(null, sceneBuildIndex, LoadSceneMode.Single, null);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(null, sceneBuildIndex, mode, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { var op = new AsyncOperation(); Queue(sceneName, -1, mode, op); return op; }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) => LoadSceneAsync(sceneName, parameters.loadSceneMode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { var op = new AsyncOperation(); Queue(null, sceneBuildIndex, mode, op); return op; }
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(scene);
        /// <summary>
        /// The options argument is ignored here, so UnloadAllEmbeddedSceneObjects behaves like
        /// None.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => Unload(scene);
        [Obsolete] public static bool UnloadScene(string sceneName) { Unload(GetSceneByName(sceneName)); return true; }

        static void Queue(string name, int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (name == null) name = index >= 0 && index < BuildScenes.Count ? BuildScenes[index] : "Scene" + index;
            else { int i = BuildScenes.IndexOf(name); index = i >= 0 ? i : index; }
            s_Pending.Add((name, index, mode, op));
        }

        static AsyncOperation Unload(Scene scene)
        {
            var op = new AsyncOperation();
            if (!scene.IsValid() || scene.m_Handle == s_DontDestroy) { op.SetDone(); return op; }
            foreach (var go in scene.GetRootGameObjects()) Object.Destroy(go);
            var data = scene.Data;
            data.Unloading = true;
            PlayerLoopDriver.RunNextFrame(() => { data.Loaded = false; s_Scenes.Remove(scene.m_Handle); sceneUnloaded?.Invoke(scene); op.SetDone(); });
            return op;
        }

        /// <summary>
        /// Stand-in only: a scene is an engine asset and is not written; its root objects are blank
        /// placeholders named by its line in assets/scenes.txt ("SCENE ROOT ROOT ..."); "ROOT/PATH" names a child
        /// that the scene holds under a root listed before it (e.g. points that the code reads by child index).
        /// </summary>
        static void AddRoots(Scene scene)
        {
            string file = System.IO.Path.Combine(PlayerLoopDriver.AssetsRoot ?? "", "scenes.txt");
            if (!System.IO.File.Exists(file)) return;
            var made = new Dictionary<string, GameObject>();
            foreach (var line in System.IO.File.ReadAllLines(file))
            {
                var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#") || words[0] != scene.name) continue;
                foreach (var root in words.Skip(1))
                {
                    // "ROOT:+CLASS:#FIELD=N:&LAYER" (or "ROOT/PATH:..."): a root (child) that carries a component CLASS, a
                    // serialized reference or list FIELD of it filled as ui_prefabs.txt's "#FIELD=N" does, on layer LAYER.
                    var parts = root.Split(':');
                    int slash = parts[0].IndexOf('/');
                    GameObject go;
                    if (slash > 0) go = PlaceholderFactory.CreateChildPath(made[parts[0].Substring(0, slash)].transform, parts[0].Substring(slash + 1)).gameObject;
                    else
                    {
                        go = new GameObject(parts[0]) { m_SceneHandle = scene.m_Handle };
                        made[parts[0]] = go;
                        PlaceholderFactory.MakePlaceholder(go);
                    }
                    foreach (var token in parts.Skip(1))
                        if (token[0] == '+') go.GetComponent(PlaceholderFactory.FindType(token.Substring(1)));
                        else if (token[0] == '#') PlaceholderFactory.FillList(go, token.Substring(1));
                        else if (token[0] == '&') go.layer = int.Parse(token.Substring(1));
                }
            }
        }

        /// <summary>Stand-in only: loads the scene now (for the asset system's scene loads, which complete at once).</summary>
        internal static Scene LoadNow(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, -1, mode, null);
            ProcessPending();
            return GetSceneByName(sceneName);
        }

        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0) return;
            var list = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var p in list)
            {
                if (p.op != null && !p.op.allowSceneActivation) { s_Pending.Add(p); p.op.m_Progress = 0.9f; continue; }
                Scene old = GetActiveScene();
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (var go in PlayerLoopDriver.RootGameObjects)
                        if (!go.m_DontDestroyOnLoad) Object.DestroyImmediate(go);
                    foreach (var h in s_Scenes.Keys.ToArray())
                        if (h != s_DontDestroy) { var sc = new Scene { m_Handle = h }; s_Scenes.Remove(h); sceneUnloaded?.Invoke(sc); }
                }
                var scene = new Scene { m_Handle = NewScene(p.name, p.index) };
                AddRoots(scene);
                if (p.mode == LoadSceneMode.Single) { s_Active = scene.m_Handle; Time.LevelLoaded(); }
                try { sceneLoaded?.Invoke(scene, p.mode); } catch (Exception e) { Debug.LogException(e); }
                if (p.mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
                p.op?.SetDone();
            }
        }
    }
}
