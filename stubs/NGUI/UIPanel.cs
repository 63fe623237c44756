// Stands in for NGUI: UIPanel, UIRoot, UIDrawCall and UIAnchor
// (depth, alpha and the clip region that scroll views move; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mimics NGUI's panel, root, draw call and anchor classes as plain state holders. Panels keep
/// depth, alpha and a clip region, and report clip changes through onClipMove and
/// onClipRangeChange. Draw calls and anchors only hold fields, and nothing is rendered.
/// </summary>
public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }
    public delegate void OnGeometryUpdated();
    public delegate void OnClippingMoved(UIPanel panel);
    public delegate Material OnCreateMaterial(UIWidget widget, Material mat);

    public static List<UIPanel> list = new List<UIPanel>();
    public OnGeometryUpdated onGeometryUpdated;
    public OnClippingMoved onClipMove;
    public OnCreateMaterial onCreateMaterial;
    // The game's NGUI additions: a clip-region change notice and the particle effects sorted with this panel.
    public delegate void OnClipRangeChange(Vector4 clipRange);
    public OnClipRangeChange onClipRangeChange;
    [NonSerialized] public List<MonoBehaviour> uiEffectList = new List<MonoBehaviour>();
    public UIDrawCall.OnCreateDrawCall onCreateDrawCall;
    public bool showInPanelTool = true;
    public bool generateNormals = false;
    public bool generateUV2 = false;
    public bool widgetsAreStatic = false;
    public bool cullWhileDragging = true;
    public bool alwaysOnScreen = false;
    public bool anchorOffset = false;
    public bool softBorderPadding = true;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    [NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();
    [NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
    [NonSerialized] public Matrix4x4 worldToLocal = Matrix4x4.identity;
    [NonSerialized] public Vector4 drawCallClipRange = new Vector4(0f, 0f, 1f, 1f);

    [SerializeField] float mAlpha = 1f;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] int mDepth = 0;
    [SerializeField] int mSortingOrder = 0;
    [SerializeField] string mSortingLayerName;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Texture2D mClipTexture;
    public bool useSortingOrder = false;

    public static int nextUnusedDepth { get { int d = int.MinValue; foreach (var p in list) d = Mathf.Max(d, p.depth); return d == int.MinValue ? 0 : d + 1; } }
    public override bool canBeAnchored => mClipping != UIDrawCall.Clipping.None;
    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
    public int depth { get => mDepth; set => mDepth = value; }
    public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }
    public string sortingLayerName { get => mSortingLayerName; set => mSortingLayerName = value; }
    public float width => GetViewSize().x;
    public float height => GetViewSize().y;
    public bool halfPixelOffset => false;
    public bool usedForUI => true;
    public Vector3 drawCallOffset => Vector3.zero;
    public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }
    public UIPanel parentPanel => transform.parent != null ? NGUITools.FindInParents<UIPanel>(transform.parent) : null;
    public int clipCount { get { int n = 0; for (UIPanel p = this; p != null; p = p.parentPanel) if (p.hasClipping) ++n; return n; } }
    public bool hasClipping => mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask;
    public bool hasCumulativeClipping => clipCount != 0;
    public bool clipsChildren => hasCumulativeClipping;
    public Vector2 clipOffset
    {
        get => mClipOffset;
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
            {
                mClipOffset = value;
                if (onClipMove != null) onClipMove(this);
                if (onClipRangeChange != null) onClipRangeChange(finalClipRegion);
            }
        }
    }
    public Texture2D clipTexture { get => mClipTexture; set => mClipTexture = value; }
    public Vector4 clipRange { get => baseClipRegion; set => baseClipRegion = value; }
    public Vector4 baseClipRegion
    {
        get => mClipRange;
        set
        {
            if (mClipRange != value)
            {
                mClipRange = value;
                if (onClipMove != null) onClipMove(this);
                if (onClipRangeChange != null) onClipRangeChange(finalClipRegion);
            }
        }
    }
    // The visible region: the clip region when clipped, else the screen (also for an unset clip size).
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
        }
    }
    public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }
    public override Vector3[] localCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }
    public override Vector3[] worldCorners
    {
        get
        {
            var c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }
    public override float CalculateFinalAlpha(int frameID)
    {
        UIRect pt = parent;
        finalAlpha = pt != null ? pt.CalculateFinalAlpha(frameID) * mAlpha : mAlpha;
        return finalAlpha;
    }
    public override void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None && mClipRange.z > 0f && mClipRange.w > 0f) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot rt = root;
        float adj = rt != null ? rt.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adj, Screen.height * adj);
    }
    public Vector2 GetWindowSize() => GetViewSize();
    /// <summary>
    /// Always true in this stub, unlike NGUI, which tests the four corners against the panel's clip
    /// region.
    /// </summary>
    public bool IsVisible(Vector3 a, Vector3 b, Vector3 c, Vector3 d) => true;
    public bool IsVisible(Vector3 worldPos)
    {
        if (!hasClipping) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector4 cr = finalClipRegion;
        return Mathf.Abs(p.x - cr.x) <= cr.z * 0.5f && Mathf.Abs(p.y - cr.y) <= cr.w * 0.5f;
    }
    public bool IsVisible(UIWidget w) => w != null && (!hasClipping || IsVisible(w.worldCenter));
    public bool IsVisible(Transform t) => t != null && (!hasClipping || IsVisible(t.position));
    public bool Affects(UIWidget w) => w != null && w.panel == this;
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float offsetX = cr.z * 0.5f, offsetY = cr.w * 0.5f;
        Vector2 minRect = new Vector2(min.x, min.y), maxRect = new Vector2(max.x, max.y);
        Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY), maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
        if (softBorderPadding && mClipping == UIDrawCall.Clipping.SoftClip)
        {
            minArea.x += mClipSoftness.x; minArea.y += mClipSoftness.y;
            maxArea.x -= mClipSoftness.x; maxArea.y -= mClipSoftness.y;
        }
        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }
    /// <summary>
    /// immediate is ignored here, so the target always jumps by the whole offset at once; NGUI
    /// instead animates the move with SpringPosition when immediate is false.
    /// </summary>
    public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
    {
        Vector3 offset = CalculateConstrainOffset(targetBounds.min, targetBounds.max);
        if (offset.sqrMagnitude > 0f)
        {
            target.localPosition += offset;
            targetBounds.center += offset;
            return true;
        }
        return false;
    }
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
        return ConstrainTargetToBounds(target, ref b, immediate);
    }
    public void AddWidget(UIWidget w) { if (w != null && !widgets.Contains(w)) { widgets.Add(w); w.panel = this; } }
    public void RemoveWidget(UIWidget w) { if (w != null) widgets.Remove(w); }
    /// <summary>
    /// These five methods do nothing in this stub, unlike NGUI, where they rebuild, sort or refill
    /// the panel's widgets and draw calls.
    /// </summary>
    public void Refresh() { }
    public void RebuildAllDrawCalls() { }
    public void SetDirty() { }
    public void SortWidgets() { }
    public void FillAllDrawCalls() { }
    public void UpdateDrawCalls() { }
    public override void ParentHasChanged() { }
    public static int CompareFunc(UIPanel a, UIPanel b)
    {
        if (a == b) return 0;
        if (a == null) return -1;
        if (b == null) return 1;
        return a.mDepth.CompareTo(b.mDepth);
    }
    public static UIPanel Find(Transform trans) => Find(trans, false, -1);
    public static UIPanel Find(Transform trans, bool createIfMissing) => Find(trans, createIfMissing, -1);
    public static UIPanel Find(Transform trans, bool createIfMissing, int layer)
    {
        UIPanel panel = trans != null ? NGUITools.FindInParents<UIPanel>(trans) : null;
        if (panel == null && createIfMissing && trans != null) panel = trans.gameObject.AddComponent<UIPanel>();
        return panel;
    }

    void Awake() { if (!list.Contains(this)) list.Add(this); }
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public enum Constraint { Fit, Fill, FitWidth, FitHeight }

    public static List<UIRoot> list = new List<UIRoot>();
    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;
    public bool adjustByDPI = false;
    public bool shrinkPortraitUI = false;

    public Scaling activeScaling => scalingStyle == Scaling.ConstrainedOnMobiles ? Scaling.Constrained : scalingStyle;
    public Constraint constraint => fitWidth ? (fitHeight ? Constraint.Fit : Constraint.FitWidth) : (fitHeight ? Constraint.FitHeight : Constraint.Fill);
    public int activeHeight
    {
        get
        {
            if (activeScaling == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            if (constraint == Constraint.FitWidth && Screen.width > 0) return Mathf.RoundToInt(manualWidth * (float)Screen.height / Screen.width);
            return manualHeight;
        }
    }
    public float pixelSizeAdjustment => GetPixelSizeAdjustment(Screen.height);
    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        if (activeScaling == Scaling.Constrained) return (float)activeHeight / height;
        if (height < minimumHeight) return (float)minimumHeight / height;
        if (height > maximumHeight) return (float)maximumHeight / height;
        return 1f;
    }
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = go != null ? NGUITools.FindInParents<UIRoot>(go) : null;
        return root != null ? root.pixelSizeAdjustment : 1f;
    }
    public void UpdateScale() => UpdateScale(true);
    /// <summary>
    /// Empty in this stub, so the root's transform scale never changes; NGUI sets that scale from
    /// activeHeight here and can update anchors.
    /// </summary>
    public void UpdateScale(bool updateAnchors) { }
    public static void Broadcast(string funcName)
    {
        foreach (var r in list.ToArray()) if (r != null) Broadcast(r.gameObject, funcName, null);
    }
    public static void Broadcast(string funcName, object param)
    {
        foreach (var r in list.ToArray()) if (r != null) Broadcast(r.gameObject, funcName, param);
    }
    static void Broadcast(GameObject go, string funcName, object param)
    {
        if (!go.activeInHierarchy) return;
        NGUIInput.Send(go, funcName, param);
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) Broadcast(t.GetChild(i).gameObject, funcName, param);
    }
    void Awake() { if (!list.Contains(this)) list.Add(this); }
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
    public enum ShadowMode { None, Receive, CastAndReceive }
    public delegate void OnRenderCallback(Material mat);
    public delegate void OnCreateDrawCall(UIDrawCall dc, MeshFilter filter, MeshRenderer ren);

    public static BetterList<UIDrawCall> list => activeList;
    public static BetterList<UIDrawCall> activeList = new BetterList<UIDrawCall>();
    public static BetterList<UIDrawCall> inactiveList = new BetterList<UIDrawCall>();
    public int widgetCount = 0;
    public int depthStart = int.MaxValue;
    public int depthEnd = int.MinValue;
    public UIPanel manager;
    public UIPanel panel;
    public Texture2D clipTexture;
    public bool alwaysOnScreen = false;
    public bool isDirty = false;
    public OnRenderCallback onRender;
    public OnCreateDrawCall onCreateDrawCall;
    public Material baseMaterial;
    public Texture mainTexture;
    public Shader shader;
    public int renderQueue;
    public int sortingOrder;
    public string sortingLayerName;
    public int finalRenderQueue => renderQueue;
    public bool isActive => enabled;
    public Material dynamicMaterial => baseMaterial;
    public static int Count(UIPanel panel) { int n = 0; for (int i = 0; i < activeList.size; ++i) if (activeList[i].manager == panel) ++n; return n; }
    public static void ClearAll() { activeList.Clear(); inactiveList.Clear(); }
    public static void ReleaseAll() => ClearAll();
    public static void ReleaseInactive() => inactiveList.Clear();
    public static void Destroy(UIDrawCall dc) { if (dc != null) { activeList.Remove(dc); UnityEngine.Object.Destroy(dc.gameObject); } }
}


/// <summary>
/// Holds only its settings here and never moves its object, unlike NGUI's UIAnchor, which places it
/// against the camera or container each update.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
    public Camera uiCamera = null;
    public GameObject container = null;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;
    public UIWidget widgetContainer;
}

