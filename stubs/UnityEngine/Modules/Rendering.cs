// Stands in for the Unity engine (UnityEngine): cameras, renderers, materials, shaders, textures, meshes, lights, Graphics/GL and render settings. They store values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Cameras register themselves so main and allCameras can find them, and they map points with
    /// their own pinhole formula built from the transform, fieldOfView and aspect. Renderers,
    /// materials, textures and meshes only hold data. Material, Texture2D and Mesh copy their
    /// shared tables the first time one is changed through a copy, so the original stays as it was.
    /// Nothing here draws, encodes or decodes.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48, ASTC_6x6 = 50, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        static Camera s_Current;
        // The scene's main camera (tagged MainCamera); when the scene has none, a blank one stands in for the scene asset's camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in s_All)
                    if (c != null && c.gameObject != null && c.CompareTag("MainCamera")) { if (c.isActiveAndEnabled) return c; if (any == null) any = c; }
                if (any != null) return any;
                var go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }
        public static Camera current { get { return s_Current; } }
        public static Camera[] allCameras { get { s_All.RemoveAll(c => c == null); var l = new List<Camera>(); foreach (var c in s_All) if (c.gameObject != null && c.isActiveAndEnabled) l.Add(c); return l.ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }
        public static int GetAllCameras(Camera[] cameras) { var a = allCameras; int n = Math.Min(a.Length, cameras.Length); Array.Copy(a, cameras, n); return n; }

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public float aspect = 16f / 9f;
        public int cullingMask = -1;
        public int eventMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public bool allowHDR;
        public bool allowMSAA = true;
        public bool useOcclusionCulling = true;
        public int targetDisplay;
        public float[] layerCullDistances = new float[32];
        public bool layerCullSpherical;
        /// <summary>
        /// Stays identity unless set, and the point conversions below never read it; Unity derives
        /// it from field of view, aspect and clip planes.
        /// </summary>
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;
        public bool stereoEnabled { get { return false; } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { rect = new Rect(value.x / Math.Max(1, Screen.width), value.y / Math.Max(1, Screen.height), value.width / Math.Max(1, Screen.width), value.height / Math.Max(1, Screen.height)); } }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        /// <summary>
        /// Camera space here looks down +z, while Unity's camera space looks down -z.
        /// </summary>
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public float velocity { get { return 0f; } }

        public Camera() { s_All.Add(this); }
        internal static void Forget(Camera c) { s_All.Remove(c); }

        /// <summary>
        /// Draws nothing, and current is cleared before returning, so current always reads null.
        /// </summary>
        public void Render() { s_Current = this; s_Current = null; }
        public void ResetAspect() { aspect = Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
        public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }
        public void ResetWorldToCameraMatrix() { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth; aspect = other.aspect;
            cullingMask = other.cullingMask; backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; rect = other.rect; targetTexture = other.targetTexture;
        }

        // A simple pinhole projection around the camera transform.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }
        /// <summary>
        /// Uses fieldOfView and aspect, not projectionMatrix, and replaces a near-zero depth with
        /// 1e-6. With fov 60 and aspect 16/9, local (1,0,2) gives x ≈ 0.5 + 1/(2·0.577·1.778)·0.5 ≈
        /// 0.74.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            if (orthographic)
            {
                float h = orthographicSize <= 0 ? 1 : orthographicSize;
                return new Vector3(0.5f + local.x / (2 * h * aspect), 0.5f + local.y / (2 * h), local.z);
            }
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            float t = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            return new Vector3(0.5f + local.x / (z * t * aspect) * 0.5f, 0.5f + local.y / (z * t) * 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local;
            if (orthographic) local = new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
            else
            {
                float t = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
                local = new Vector3((position.x - 0.5f) * 2 * position.z * t * aspect, (position.y - 0.5f) * 2 * position.z * t, position.z);
            }
            return transform.TransformPoint(local);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { Rect p = pixelRect; return new Vector3((position.x - p.x) / Math.Max(1f, p.width), (position.y - p.y) / Math.Max(1f, p.height), position.z); }
        public Vector3 ViewportToScreenPoint(Vector3 position) { Rect p = pixelRect; return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
        /// <summary>
        /// A perspective ray starts at the camera position, where Unity's starts on the near plane.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position;
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            if (orthographic) { origin = ViewportToWorldPoint(new Vector3(position.x, position.y, 0f)); far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f)); }
            return new Ray(origin, far - origin);
        }
        public Matrix4x4 GetStereoProjectionMatrix(int eye) { return projectionMatrix; }
        public void CalculateFrustumCorners(Rect viewport, float z, int eye, Vector3[] outCorners) { }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        public bool enabled = true;
        /// <summary>
        /// True whenever the renderer is enabled and active, while Unity's means some camera
        /// actually renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public uint renderingLayerMask = 1;
        public bool allowOcclusionWhenDynamic = true;
        public bool forceRenderingOff;
        public bool motionVectors;
        /// <summary>
        /// A zero-size box at the transform's position, and assignments are ignored; Unity's bounds
        /// enclose what is rendered.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } set { } }
        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

        // As in Unity, `material(s)` gives this renderer its own copies of shared materials on first use; `sharedMaterial(s)` does not.
        [NonSerialized] HashSet<Material> m_Owned;
        bool Owned(Material m) { return m_Owned != null && m_Owned.Contains(m); }
        void Own(Material m) { if (m == null) return; if (m_Owned == null) m_Owned = new HashSet<Material>(); m_Owned.Add(m); }
        Material Instance(int i)
        {
            var m = m_Materials[i];
            if (m == null || Owned(m)) return m;
            var c = new Material(m) { name = m.name + " (Instance)" };
            m_Materials[i] = c; Own(c);
            return c;
        }
        public Material material
        {
            get { if (m_Materials.Length == 0) { var d = new Material((Shader)null) { name = "Default-Material (Instance)" }; m_Materials = new[] { d }; Own(d); } return Instance(0); }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; Own(value); }
        }
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Instance(i); return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); foreach (var m in m_Materials) Own(m); }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public void GetSharedMaterials(List<Material> m) { m.Clear(); m.AddRange(m_Materials); }
        public void GetMaterials(List<Material> m) { m.Clear(); m.AddRange(m_Materials); }

        [NonSerialized] MaterialPropertyBlock m_Block;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
        /// <summary>
        /// Keeps the block object itself and ignores materialIndex, so later edits to the block
        /// show through and one block serves every material; Unity copies the values per call and
        /// per index.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) { m_Block = properties; }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { if (dest != null && m_Block != null) dest.CopyFrom(m_Block); }
        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex) { GetPropertyBlock(dest); }
        public bool HasPropertyBlock() { return m_Block != null; }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams;
        public int subMeshStartIndex { get { return 0; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public bool updateWhenOffscreen;
        public bool skinnedMotionVectors;
        public Bounds localBounds;
        [NonSerialized] readonly Dictionary<int, float> m_Weights = new Dictionary<int, float>();
        public float GetBlendShapeWeight(int index) { float w; return m_Weights.TryGetValue(index, out w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { m_Weights[index] = value; }
        /// <summary>
        /// Copies vertices, triangles, uv, normals and bounds from sharedMesh without applying
        /// bones or blend shape weights, which Unity's bake applies.
        /// </summary>
        public void BakeMesh(Mesh mesh) { if (mesh != null && sharedMesh != null) mesh.CopyFrom(sharedMesh); }
        public void BakeMesh(Mesh mesh, bool useScale) { BakeMesh(mesh); }
    }


    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f, widthMultiplier = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public bool loop;
        public int numCornerVertices, numCapVertices;
        public AnimationCurve widthCurve = new AnimationCurve();
        public Gradient colorGradient = new Gradient();
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, Math.Max(0, value)); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(m_Positions, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f, endWidth = 1f, widthMultiplier = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public float minVertexDistance = 0.1f;
        public bool autodestruct;
        public bool emitting = true;
        public AnimationCurve widthCurve = new AnimationCurve();
        public Gradient colorGradient = new Gradient();
        /// <summary>
        /// Always zero, and Clear does nothing, since no trail points are recorded.
        /// </summary>
        public int positionCount { get { return 0; } }
        public void Clear() { }
    }


    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// <summary>
        /// Returns the shared mesh itself, while Unity gives this filter its own copy on first
        /// access.
        /// </summary>
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> s_Keywords = new HashSet<string>();
        public static int globalMaximumLOD = int.MaxValue;
        public int maximumLOD = int.MaxValue;
        public int renderQueue = 2000;
        public bool isSupported { get { return true; } }
        /// <summary>
        /// Any non-empty name gives a shader, made and cached on first request; Unity returns null
        /// for a shader it lacks.
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || s == null) { s = new Shader { name = name }; s_Shaders[name] = s; }
            return s;
        }
        public static int PropertyToID(string name)
        {
            int id;
            // Ids count up from 1 in order of first request, so the first two names get 1 and 2.
            // The int overloads store values under the name IdToName finds, or under "#" plus the
            // id for an id never issued.
            if (!s_Ids.TryGetValue(name ?? "", out id)) { id = s_Ids.Count + 1; s_Ids[name ?? ""] = id; }
            return id;
        }
        internal static string IdToName(int id) { foreach (var kv in s_Ids) if (kv.Value == id) return kv.Key; return "#" + id; }
        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_Keywords.Contains(keyword); }
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
        public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
        public static void SetGlobalFloat(int id, float value) { s_Globals[IdToName(id)] = value; }
        /// <summary>
        /// Stored as an int, so GetGlobalFloat reads 0 for it; Unity keeps integer globals as
        /// floats.
        /// </summary>
        public static void SetGlobalInt(string name, int value) { s_Globals[name] = value; }
        public static void SetGlobalColor(string name, Color value) { s_Globals[name] = value; }
        public static void SetGlobalColor(int id, Color value) { s_Globals[IdToName(id)] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Globals[name] = value; }
        public static void SetGlobalVector(int id, Vector4 value) { s_Globals[IdToName(id)] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[name] = value; }
        public static void SetGlobalTexture(int id, Texture value) { s_Globals[IdToName(id)] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[name] = value; }
        public static float GetGlobalFloat(string name) { object o; return s_Globals.TryGetValue(name, out o) && o is float f ? f : 0f; }
        public static Color GetGlobalColor(string name) { object o; return s_Globals.TryGetValue(name, out o) && o is Color c ? c : new Color(0, 0, 0, 0); }
        public static Vector4 GetGlobalVector(string name) { object o; return s_Globals.TryGetValue(name, out o) && o is Vector4 v ? v : Vector4.zero; }
        public static void WarmupAllShaders() { }
    }


    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        HashSet<string> m_Keywords = new HashSet<string>();
        [NonSerialized] object m_Self;
        // A copy made by Instantiate shares the original's tables until its first change.
        void Own() { if (!ReferenceEquals(m_Self, this)) { m_Props = new Dictionary<string, object>(m_Props); m_Keywords = new HashSet<string>(m_Keywords); m_Self = this; } }
        public Shader shader;
        public int renderQueue = -1;
        public bool enableInstancing;
        public int passCount { get { return 1; } }

        internal Material() : this((Shader)null) { }
        public Material(Shader shader) { m_Self = this; this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            m_Self = this;
            if (source == null) return;
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
            foreach (var k in source.m_Keywords) m_Keywords.Add(k);
        }
        /// <summary>
        /// Treats contents as a shader name passed to Shader.Find, while Unity compiles shader
        /// source given this way.
        /// </summary>
        public Material(string contents) { m_Self = this; shader = Shader.Find(contents); }

        object Get(string n) { object o; return m_Props.TryGetValue(n, out o) ? o : null; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public string[] shaderKeywords { get { var a = new string[m_Keywords.Count]; m_Keywords.CopyTo(a); return a; } set { Own(); m_Keywords.Clear(); if (value != null) foreach (var k in value) m_Keywords.Add(k); } }

        /// <summary>
        /// Always true, while Unity answers from the shader's properties.
        /// </summary>
        public bool HasProperty(string n) { return true; }
        public bool HasProperty(int id) { return true; }
        public void SetColor(string n, Color v) { Own(); m_Props[n] = v; }
        public void SetColor(int id, Color v) { SetColor(Shader.IdToName(id), v); }
        public Color GetColor(string n) { return Get(n) is Color c ? c : Color.white; }
        public Color GetColor(int id) { return GetColor(Shader.IdToName(id)); }
        public void SetFloat(string n, float v) { Own(); m_Props[n] = v; }
        public void SetFloat(int id, float v) { SetFloat(Shader.IdToName(id), v); }
        public float GetFloat(string n) { object o = Get(n); return o is float f ? f : o is int i ? i : 0f; }
        public float GetFloat(int id) { return GetFloat(Shader.IdToName(id)); }
        public void SetInt(string n, int v) { Own(); m_Props[n] = (float)v; }
        public void SetInt(int id, int v) { SetInt(Shader.IdToName(id), v); }
        public int GetInt(string n) { return (int)GetFloat(n); }
        public int GetInt(int id) { return GetInt(Shader.IdToName(id)); }
        public void SetVector(string n, Vector4 v) { Own(); m_Props[n] = v; }
        public void SetVector(int id, Vector4 v) { SetVector(Shader.IdToName(id), v); }
        public Vector4 GetVector(string n) { object o = Get(n); return o is Vector4 v ? v : o is Color c ? new Vector4(c.r, c.g, c.b, c.a) : Vector4.zero; }
        public Vector4 GetVector(int id) { return GetVector(Shader.IdToName(id)); }
        public void SetTexture(string n, Texture v) { Own(); m_Props[n] = v; }
        public void SetTexture(int id, Texture v) { SetTexture(Shader.IdToName(id), v); }
        public Texture GetTexture(string n) { return Get(n) as Texture; }
        public Texture GetTexture(int id) { return GetTexture(Shader.IdToName(id)); }
        public void SetMatrix(string n, Matrix4x4 v) { Own(); m_Props[n] = v; }
        public void SetMatrix(int id, Matrix4x4 v) { SetMatrix(Shader.IdToName(id), v); }
        public Matrix4x4 GetMatrix(string n) { return Get(n) is Matrix4x4 m ? m : Matrix4x4.identity; }
        public void SetFloatArray(string n, float[] v) { Own(); m_Props[n] = v; }
        public void SetVectorArray(string n, Vector4[] v) { Own(); m_Props[n] = v; }
        public void SetColorArray(string n, Color[] v) { Own(); m_Props[n] = v; }
        /// <summary>
        /// Offset and scale are kept under their own keys rather than in the texture's _ST vector
        /// as in Unity, so GetVector on that vector does not see them.
        /// </summary>
        public void SetTextureOffset(string n, Vector2 v) { Own(); m_Props[n + "_ST_offset"] = v; }
        public void SetTextureOffset(int id, Vector2 v) { SetTextureOffset(Shader.IdToName(id), v); }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_offset") is Vector2 v ? v : Vector2.zero; }
        public void SetTextureScale(string n, Vector2 v) { Own(); m_Props[n + "_ST_scale"] = v; }
        public void SetTextureScale(int id, Vector2 v) { SetTextureScale(Shader.IdToName(id), v); }
        public Vector2 GetTextureScale(string n) { return Get(n + "_ST_scale") is Vector2 v ? v : Vector2.one; }
        public void EnableKeyword(string k) { Own(); m_Keywords.Add(k); }
        public void DisableKeyword(string k) { Own(); m_Keywords.Remove(k); }
        public bool IsKeywordEnabled(string k) { return m_Keywords.Contains(k); }
        public void SetOverrideTag(string tag, string val) { Own(); m_Props["tag:" + tag] = val; }
        /// <summary>
        /// Finds only tags set by SetOverrideTag and ignores searchFallbacks; Unity also reads the
        /// shader's own tags.
        /// </summary>
        public string GetTag(string tag, bool searchFallbacks) { return Get("tag:" + tag) as string ?? ""; }
        public string GetTag(string tag, bool searchFallbacks, string defaultValue) { return Get("tag:" + tag) as string ?? defaultValue; }
        /// <summary>
        /// SetPass, SetShaderPassEnabled and Lerp do nothing; Unity's Lerp blends the colors and
        /// floats of the two materials.
        /// </summary>
        public void SetPass(int pass) { }
        public void SetShaderPassEnabled(string passName, bool enabled) { }
        public void CopyPropertiesFromMaterial(Material mat) { Own(); if (mat != null) foreach (var kv in mat.m_Props) m_Props[kv.Key] = kv.Value; }
        public void Lerp(Material start, Material end, float t) { }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public bool isEmpty { get { return m_Props.Count == 0; } }
        internal void CopyFrom(MaterialPropertyBlock o) { m_Props.Clear(); foreach (var kv in o.m_Props) m_Props[kv.Key] = kv.Value; }
        object Get(string n) { object o; return m_Props.TryGetValue(n, out o) ? o : null; }
        public void Clear() { m_Props.Clear(); }
        public void SetFloat(string n, float v) { m_Props[n] = v; }
        public void SetFloat(int id, float v) { SetFloat(Shader.IdToName(id), v); }
        public void SetInt(string n, int v) { m_Props[n] = (float)v; }
        public void SetInt(int id, int v) { SetInt(Shader.IdToName(id), v); }
        public void SetColor(string n, Color v) { m_Props[n] = v; }
        public void SetColor(int id, Color v) { SetColor(Shader.IdToName(id), v); }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public void SetVector(int id, Vector4 v) { SetVector(Shader.IdToName(id), v); }
        public void SetTexture(string n, Texture v) { m_Props[n] = v; }
        public void SetTexture(int id, Texture v) { SetTexture(Shader.IdToName(id), v); }
        public void SetMatrix(string n, Matrix4x4 v) { m_Props[n] = v; }
        public void SetMatrix(int id, Matrix4x4 v) { SetMatrix(Shader.IdToName(id), v); }
        public void SetFloatArray(string n, float[] v) { m_Props[n] = v; }
        public void SetVectorArray(string n, Vector4[] v) { m_Props[n] = v; }
        public float GetFloat(string n) { return Get(n) is float f ? f : 0f; }
        public float GetFloat(int id) { return GetFloat(Shader.IdToName(id)); }
        public Color GetColor(string n) { return Get(n) is Color c ? c : new Color(0, 0, 0, 0); }
        public Color GetColor(int id) { return GetColor(Shader.IdToName(id)); }
        public Vector4 GetVector(string n) { return Get(n) is Vector4 v ? v : Vector4.zero; }
        public Vector4 GetVector(int id) { return GetVector(Shader.IdToName(id)); }
        public Texture GetTexture(string n) { return Get(n) as Texture; }
        public Texture GetTexture(int id) { return GetTexture(Shader.IdToName(id)); }
    }

    public class Texture : Object
    {
        public static int masterTextureLimit;
        protected int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public TextureWrapMode wrapModeU = TextureWrapMode.Repeat;
        public TextureWrapMode wrapModeV = TextureWrapMode.Repeat;
        public int anisoLevel = 1;
        public float mipMapBias;
        public int mipmapCount { get { return 1; } }
        public Vector2 texelSize { get { return new Vector2(m_Width == 0 ? 0 : 1f / m_Width, m_Height == 0 ? 0 : 1f / m_Height); } }
        public virtual bool isReadable { get { return true; } }
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
        public uint updateCount { get { return 0; } }
        public void IncrementUpdateCount() { }
    }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;
        [NonSerialized] object m_Self;
        void Own() { if (!ReferenceEquals(m_Self, this)) { m_Pixels = (Color32[])m_Pixels.Clone(); m_Self = this; } }
        public TextureFormat format { get; private set; }
        public bool alphaIsTransparency;
        /// <summary>
        /// Each of these three builds a new 4x4 texture on every access, where Unity returns one
        /// shared texture.
        /// </summary>
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(255, 255, 255, 255))); return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(0, 0, 0, 255))); return t; } }
        public static Texture2D grayTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(128, 128, 128, 255))); return t; } }
        static Color32[] Fill(int n, Color32 c) { var a = new Color32[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

        internal Texture2D() : this(2, 2) { } // a blank placeholder texture
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Init(width, height, textureFormat); }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { Init(width, height, textureFormat); }
        public Texture2D(int width, int height, TextureFormat textureFormat, int mipCount, bool linear) { Init(width, height, textureFormat); }
        /// <summary>
        /// Negative sizes become 0, and mipChain, mipCount and linear are ignored, so mipmapCount
        /// stays 1.
        /// </summary>
        void Init(int w, int h, TextureFormat f) { m_Self = this; m_Width = Math.Max(0, w); m_Height = Math.Max(0, h); format = f; m_Pixels = new Color32[m_Width * m_Height]; }

        public bool Resize(int width, int height) { Init(width, height, format); return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { Init(width, height, format); return true; }
        public bool Reinitialize(int width, int height) { return Resize(width, height); }
        /// <summary>
        /// Apply, Compress and ReadPixels do nothing, and pixel changes are visible at once.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void Compress(bool highQuality) { }
        /// <summary>
        /// A point outside the texture gives transparent black whatever wrapMode says; Unity clamps
        /// or repeats the coordinates.
        /// </summary>
        public Color GetPixel(int x, int y) { return Idx(x, y) >= 0 ? (Color)m_Pixels[Idx(x, y)] : new Color(0, 0, 0, 0); }
        /// <summary>
        /// No filtering is done: it picks the pixel at or below the scaled coordinate, so u 0.5 on
        /// width 4 gives x = (int)1.5 = 1. Unity blends the nearest pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * (m_Width - 1)), (int)(v * (m_Height - 1))); }
        public void SetPixel(int x, int y, Color color) { Own(); int i = Idx(x, y); if (i >= 0) m_Pixels[i] = color; }
        int Idx(int x, int y) { if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return -1; return y * m_Width + x; }
        public Color[] GetPixels() { var a = new Color[m_Pixels.Length]; for (int i = 0; i < a.Length; i++) a[i] = m_Pixels[i]; return a; }
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var a = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) a[j * blockWidth + i] = GetPixel(x + i, y + j);
            return a;
        }
        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
        public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }
        public void SetPixels(Color[] colors) { Own(); for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel) { SetPixels(x, y, blockWidth, blockHeight, colors); }
        public void SetPixels32(Color32[] colors) { Own(); for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
        public void SetPixels32(Color32[] colors, int miplevel) { SetPixels32(colors); }
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            Own();
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) { int k = Idx(x + i, y + j); if (k >= 0) m_Pixels[k] = colors[j * blockWidth + i]; }
        }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        /// <summary>
        /// Always four bytes per pixel in r, g, b, a order, whatever format is; Unity lays the data
        /// out in the texture's format.
        /// </summary>
        public byte[] GetRawTextureData() { var b = new byte[m_Pixels.Length * 4]; for (int i = 0; i < m_Pixels.Length; i++) { b[i * 4] = m_Pixels[i].r; b[i * 4 + 1] = m_Pixels[i].g; b[i * 4 + 2] = m_Pixels[i].b; b[i * 4 + 3] = m_Pixels[i].a; } return b; }
        public void LoadRawTextureData(byte[] data) { if (data == null) return; Own(); for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++) m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]); }
        public void LoadRawTextureData(IntPtr data, int size) { }
        // Image files are engine assets: the bytes are kept but not decoded; a non-empty file gives a 2x2 blank image.
        internal byte[] encoded;
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// A texture that already has a size keeps its size and pixels, and the bytes are only
        /// stored; Unity decodes them and fails on data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable) { if (data == null || data.Length == 0) return false; encoded = data; if (m_Width == 0 || m_Height == 0) Init(2, 2, format); return true; }
        /// <summary>
        /// Returns the bytes last loaded, or else the raw RGBA data, neither of which is a PNG or
        /// JPEG encoding as Unity makes.
        /// </summary>
        public byte[] EncodeToPNG() { return encoded ?? GetRawTextureData(); }
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
        public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048); }
        /// <summary>
        /// Every texture gets the whole unit rect, and no atlas is built.
        /// </summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { var r = new Rect[textures.Length]; for (int i = 0; i < r.Length; i++) r[i] = new Rect(0, 0, 1, 1); return r; }
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable) { return PackTextures(textures, padding, maximumAtlasSize); }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex) { return tex.EncodeToPNG(); }
        public static byte[] EncodeToJPG(this Texture2D tex) { return tex.EncodeToJPG(); }
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) { return tex.EncodeToJPG(quality); }
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data, markNonReadable); }
    }


    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;
        public RenderTextureFormat format;
        public int antiAliasing = 1;
        public bool useMipMap;
        public bool autoGenerateMips = true;
        public bool enableRandomWrite;
        public bool isPowerOfTwo;
        public bool sRGB { get { return false; } }
        bool m_Created;
        internal RenderTexture() : this(2, 2, 0) { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
        public bool Create() { m_Created = true; return true; }
        public void Release() { m_Created = false; }
        public bool IsCreated() { return m_Created; }
        public void DiscardContents() { }
        public void MarkRestoreExpected() { }
        /// <summary>
        /// Makes a new texture on every call with no pooling, where Unity reuses released
        /// temporaries; readWrite is ignored.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) { return new RenderTexture(width, height, depthBuffer, format); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing) { return new RenderTexture(width, height, depthBuffer, format) { antiAliasing = antiAliasing }; }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
        public static bool SupportsStencil(RenderTexture rt) { return true; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
        public Vector4 border { get; internal set; }
        /// <summary>
        /// Centered at the origin whatever the pivot, while Unity offsets the bounds by the pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public bool packed { get { return false; } }
        public Vector2[] uv { get { return new Vector2[0]; } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit); }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Vector2[] uv3 = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        /// <summary>
        /// These are plain array fields shared by reference, while Unity's triangles, normals and
        /// the like return copies.
        /// </summary>
        public int[] triangles = new int[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
        public Bounds bounds;
        public int subMeshCount = 1;
        public int vertexCount { get { return m_Vertices.Length; } }
        sealed class BlendFrame { public float weight; public Vector3[] v, n, t; }
        List<KeyValuePair<string, List<BlendFrame>>> m_Shapes = new List<KeyValuePair<string, List<BlendFrame>>>();
        [NonSerialized] object m_Self;
        public Mesh() { m_Self = this; }
        void Own() { if (!ReferenceEquals(m_Self, this)) { var l = new List<KeyValuePair<string, List<BlendFrame>>>(); foreach (var kv in m_Shapes) l.Add(new KeyValuePair<string, List<BlendFrame>>(kv.Key, new List<BlendFrame>(kv.Value))); m_Shapes = l; m_Self = this; } }
        public int blendShapeCount { get { return m_Shapes.Count; } }
        public int GetBlendShapeFrameCount(int shapeIndex) { return m_Shapes[shapeIndex].Value.Count; }
        public float GetBlendShapeFrameWeight(int shapeIndex, int frameIndex) { return m_Shapes[shapeIndex].Value[frameIndex].weight; }
        public void GetBlendShapeFrameVertices(int shapeIndex, int frameIndex, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            var f = m_Shapes[shapeIndex].Value[frameIndex];
            if (deltaVertices != null && f.v != null) Array.Copy(f.v, deltaVertices, Math.Min(f.v.Length, deltaVertices.Length));
            if (deltaNormals != null && f.n != null) Array.Copy(f.n, deltaNormals, Math.Min(f.n.Length, deltaNormals.Length));
            if (deltaTangents != null && f.t != null) Array.Copy(f.t, deltaTangents, Math.Min(f.t.Length, deltaTangents.Length));
        }
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            Own();
            int i = GetBlendShapeIndex(shapeName);
            if (i < 0) { m_Shapes.Add(new KeyValuePair<string, List<BlendFrame>>(shapeName, new List<BlendFrame>())); i = m_Shapes.Count - 1; }
            m_Shapes[i].Value.Add(new BlendFrame { weight = frameWeight, v = (Vector3[])deltaVertices?.Clone(), n = (Vector3[])deltaNormals?.Clone(), t = (Vector3[])deltaTangents?.Clone() });
        }
        public void ClearBlendShapes() { Own(); m_Shapes.Clear(); }
        public bool isReadable { get { return true; } }
        public void Clear() { Clear(true); }
        /// <summary>
        /// Leaves tangents, uv2, uv3, colors32 and bindposes in place; Unity's Clear removes all
        /// vertex data.
        /// </summary>
        public void Clear(bool keepVertexLayout) { m_Vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void Optimize() { }
        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); else uv3 = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
        public void SetColors(List<Color32> inColors) { colors32 = inColors.ToArray(); }
        /// <summary>
        /// The submesh index is ignored, so every submesh shares one triangle list.
        /// </summary>
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
        public void SetTriangles(List<int> t, int submesh) { triangles = t.ToArray(); }
        public int[] GetTriangles(int submesh) { return triangles; }
        public int[] GetIndices(int submesh) { return triangles; }
        public void GetVertices(List<Vector3> v) { v.Clear(); v.AddRange(m_Vertices); }
        public string GetBlendShapeName(int index) { return m_Shapes[index].Key; }
        public int GetBlendShapeIndex(string name) { for (int i = 0; i < m_Shapes.Count; i++) if (m_Shapes[i].Key == name) return i; return -1; }
        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
        /// <summary>
        /// Merges only positions and triangles, offset by the vertices already added: after a
        /// four-vertex mesh, indices 0,1,2 become 4,5,6. Normals, uvs and submeshes are not
        /// combined as in Unity.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var v = new List<Vector3>(); var t = new List<int>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                int b = v.Count;
                foreach (var p in c.mesh.m_Vertices) v.Add(useMatrices ? c.transform.MultiplyPoint3x4(p) : p);
                foreach (var i in c.mesh.triangles) t.Add(b + i);
            }
            m_Vertices = v.ToArray(); triangles = t.ToArray(); RecalculateBounds();
        }
        internal void CopyFrom(Mesh o) { m_Vertices = (Vector3[])o.m_Vertices.Clone(); triangles = (int[])o.triangles.Clone(); uv = o.uv; normals = o.normals; bounds = o.bounds; }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
        public Vector4 realtimeLightmapScaleOffset;
    }


    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float bounceIntensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public LightShadows shadows;
        public float shadowStrength = 1f;
        public float shadowBias = 0.05f;
        public float shadowNormalBias = 0.4f;
        public int cullingMask = -1;
        public Texture cookie;
        public float cookieSize = 10f;
        public float colorTemperature = 6570f;
        public static Light[] GetLights(LightType type, int layer) { return new Light[0]; }
    }
    public class Skybox : Behaviour { public Material material; }



    public static class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1, LINE_STRIP = 2;
        public static bool wireframe;
        public static bool sRGBWrite;
        public static bool invertCulling;
        /// <summary>
        /// Every GL call here draws nothing and sets no state.
        /// </summary>
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void TexCoord(Vector3 v) { }
        public static void TexCoord2(float x, float y) { }
        public static void TexCoord3(float x, float y, float z) { }
        public static void MultiTexCoord2(int unit, float x, float y) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadIdentity() { }
        public static void LoadPixelMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static Matrix4x4 modelview = Matrix4x4.identity;
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
        public static void Viewport(Rect pixelRect) { }
        public static void Flush() { }
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
        /// <summary>
        /// Returns proj unchanged, without Unity's platform adjustment.
        /// </summary>
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) { return proj; }
    }

    public static class QualitySettings
    {
        static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int s_Level = 3;
        public static string[] names { get { return (string[])s_Names.Clone(); } }
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Math.Max(0, Math.Min(s_Names.Length - 1, index)); }
        public static void IncreaseLevel() { SetQualityLevel(s_Level + 1); }
        public static void DecreaseLevel() { SetQualityLevel(s_Level - 1); }
        public static int antiAliasing;
        public static int vSyncCount = 1;
        public static int pixelLightCount = 4;
        public static float shadowDistance = 150f;
        public static int shadowCascades = 1;
        public static int masterTextureLimit;
        public static float lodBias = 1f;
        public static int maximumLODLevel;
        public static bool softParticles;
        public static bool realtimeReflectionProbes = true;
        public static bool billboardsFaceCameraPosition;
        public static int particleRaycastBudget = 4096;
        public static int asyncUploadTimeSlice = 2;
        public static int asyncUploadBufferSize = 4;
        public static int streamingMipmapsMemoryBudget;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color ambientLight = Color.gray;
        public static Color ambientSkyColor = Color.gray;
        public static Color ambientEquatorColor = Color.gray;
        public static Color ambientGroundColor = Color.gray;
        public static float ambientIntensity = 1f;
        public static Material skybox;
        public static Light sun;
        public static float reflectionIntensity = 1f;
        public static int reflectionBounces = 1;
        public static Texture customReflection;
        public static int defaultReflectionResolution = 128;
        public static float haloStrength = 0.5f;
        public static float flareStrength = 1f;
        public static float flareFadeSpeed = 3f;
        public static Color subtractiveShadowColor = Color.gray;
    }


}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
