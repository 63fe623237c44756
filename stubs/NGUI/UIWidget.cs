// Stands in for NGUI: UIRect and UIWidget (size, depth, pivot, color and alpha of a UI element; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        [NonSerialized] public UIRect rect;
        [NonSerialized] public Camera targetCam;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
        public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }
        public void SetToNearest(float abs0, float abs1, float abs2) => SetToNearest(0f, 0.5f, 1f, abs0, abs1, abs2);
        public void SetToNearest(float rel0, float rel1, float rel2, float abs0, float abs1, float abs2)
        {
            float a0 = Mathf.Abs(abs0), a1 = Mathf.Abs(abs1), a2 = Mathf.Abs(abs2);
            if (a0 < a1 && a0 < a2) Set(rel0, abs0); else if (a1 < a0 && a1 < a2) Set(rel1, abs1); else Set(rel2, abs2);
        }
        /// <summary>
        /// The parent argument is ignored here, as in SetVertical below, and localPos is only
        /// rounded into absolute; NGUI measures the value against the anchor target's sides or the
        /// parent's position.
        /// </summary>
        public void SetHorizontal(Transform parent, float localPos) { absolute = Mathf.FloorToInt(localPos + 0.5f); }
        public void SetVertical(Transform parent, float localPos) { absolute = Mathf.FloorToInt(localPos + 0.5f); }
        public Vector3[] GetSides(Transform relativeTo) => rect != null ? rect.GetSides(relativeTo) : null;
    }
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    [NonSerialized] public float finalAlpha = 1f;

    public GameObject cachedGameObject => gameObject;
    public Transform cachedTransform => transform;
    public Camera anchorCamera => UICamera.mainCamera;
    public bool isFullyAnchored => leftAnchor.target && rightAnchor.target && topAnchor.target && bottomAnchor.target;
    public virtual bool isAnchoredHorizontally => leftAnchor.target || rightAnchor.target;
    public virtual bool isAnchoredVertically => bottomAnchor.target || topAnchor.target;
    public virtual bool canBeAnchored => true;
    public bool isAnchored => (leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target) && canBeAnchored;
    public UIRect parent => transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null;
    public UIRoot root => NGUITools.FindInParents<UIRoot>(transform);
    /// <summary>
    /// Always 0 in this stub, whereas NGUI derives the distance from the anchor camera.
    /// </summary>
    public float cameraRayDistance => 0f;

    public abstract float alpha { get; set; }
    public abstract float CalculateFinalAlpha(int frameID);
    public abstract Vector3[] localCorners { get; }
    public abstract Vector3[] worldCorners { get; }
    public abstract void SetRect(float x, float y, float width, float height);

    public virtual void Invalidate(bool includeChildren) { }
    public virtual Vector3[] GetSides(Transform relativeTo)
    {
        Vector3[] c = worldCorners;
        var sides = new Vector3[4];
        for (int i = 0; i < 4; ++i) sides[i] = Vector3.Lerp(c[i], c[(i + 1) % 4], 0.5f);
        if (relativeTo != null) for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        return sides;
    }
    /// <summary>
    /// Update and the anchor methods after it do nothing in this stub, so anchors never move or
    /// resize the rect, unlike NGUI, where they recompute position and size from the anchor
    /// targets.
    /// </summary>
    public void Update() { }
    public void UpdateAnchors() { }
    public void ResetAnchors() { }
    public void ResetAndUpdateAnchors() { }
    public virtual void ParentHasChanged() { }
    public void SetAnchor(Transform t) { leftAnchor.target = rightAnchor.target = topAnchor.target = bottomAnchor.target = t; }
    public void SetAnchor(GameObject go) => SetAnchor(go != null ? go.transform : null);
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchor(go);
        leftAnchor.Set(0f, left); rightAnchor.Set(1f, right); bottomAnchor.Set(0f, bottom); topAnchor.Set(1f, top);
    }
    public void SetAnchor(GameObject go, float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset)
    {
        SetAnchor(go);
        leftAnchor.Set(left, leftOffset); rightAnchor.Set(right, rightOffset); bottomAnchor.Set(bottom, bottomOffset); topAnchor.Set(top, topOffset);
    }
    public void SetAnchor(float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset)
    {
        leftAnchor.Set(left, leftOffset); rightAnchor.Set(right, rightOffset); bottomAnchor.Set(bottom, bottomOffset); topAnchor.Set(top, topOffset);
    }
    public void SetScreenRect(int left, int top, int width, int height) => SetRect(left, top, width, height);
    protected virtual void OnAnchor() { }
    protected virtual void OnUpdate() { }
    protected virtual void OnStart() { }
    protected virtual void OnInit() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
    public delegate void OnDimensionsChanged();
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);
    public delegate bool HitCheck(Vector3 worldPos);

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public OnDimensionsChanged onChange;
    public OnPostFillCallback onPostFill;
    public UIDrawCall.OnRenderCallback mOnRender;
    public HitCheck hitCheck;
    public bool autoResizeBoxCollider = false;
    public bool hideIfOffScreen = false;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    [NonSerialized] UIPanel mPanel;
    public UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(transform); return mPanel; } set => mPanel = value; }
    [NonSerialized] public UIDrawCall drawCall;
    [NonSerialized] public bool fillGeometry = true;
    protected Material mMat;

    public UIDrawCall.OnRenderCallback onRender { get => mOnRender; set => mOnRender = value; }
    public virtual int minWidth => 2;
    public virtual int minHeight => 2;
    public virtual Vector4 border { get => Vector4.zero; set { } }

    public int width
    {
        get => mWidth;
        set
        {
            if (value < minWidth) value = minWidth;
            if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
        }
    }
    public int height
    {
        get => mHeight;
        set
        {
            if (value < minHeight) value = minHeight;
            if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
        }
    }
    public void SetDimensions(int w, int h)
    {
        if (mWidth == w && mHeight == h) return;
        mWidth = w; mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.Free && mHeight != 0) aspectRatio = mWidth / (float)mHeight;
        MarkAsChanged();
        if (onChange != null) onChange();
    }
    public Color color { get => mColor; set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }
    public override float alpha { get => mColor.a; set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } } }
    public bool isVisible => mIsVisible && mIsInFront && finalAlpha > 0.001f && NGUITools.GetActive(this);
    /// <summary>
    /// Always false here, as UpdateGeometry is, because no geometry is ever built; in NGUI both
    /// report whether the widget's vertices exist or were rebuilt.
    /// </summary>
    public bool hasVertices => false;
    public Pivot rawPivot { get => mPivot; set => mPivot = value; }
    /// <summary>
    /// Setting pivot here only stores it, the same as rawPivot; NGUI's pivot setter also shifts the
    /// transform so the widget's corners stay where they were.
    /// </summary>
    public Pivot pivot { get => mPivot; set => mPivot = value; }
    public int depth { get => mDepth; set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } } }
    /// <summary>
    /// Only the widget's own depth here; NGUI adds its panel's depth times 1000.
    /// </summary>
    public int raycastDepth => mDepth;
    public Vector2 pivotOffset => NGUIMath.GetPivotOffset(pivot);
    public Vector2 localSize { get { var c = localCorners; return c[2] - c[0]; } }
    public Vector3 localCenter { get { var c = localCorners; return Vector3.Lerp(c[0], c[2], 0.5f); } }
    public Vector3 worldCenter => transform.TransformPoint(localCenter);
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }
    public virtual Material material { get => mMat; set => mMat = value; }
    public virtual Texture mainTexture { get => mMat != null ? mMat.mainTexture : null; set { } }
    public virtual Shader shader { get => mMat != null ? mMat.shader : null; set { } }
    public bool showHandlesWithMoveTool => true;
    public bool showHandles => true;
    bool mIsVisible = true;
    bool mIsInFront = true;

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }
    public override Vector3[] worldCorners
    {
        get
        {
            var c = localCorners;
            Transform t = transform;
            for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
            return c;
        }
    }
    /// <summary>
    /// frameID is ignored, so every call walks the whole parent chain again; NGUI computes the
    /// value once per frame and returns the cached finalAlpha after that.
    /// </summary>
    public override float CalculateFinalAlpha(int frameID)
    {
        UIRect pt = parent;
        finalAlpha = pt != null ? pt.CalculateFinalAlpha(frameID) * mColor.a : mColor.a;
        return finalAlpha;
    }
    public float CalculateCumulativeAlpha(int frameID) => CalculateFinalAlpha(frameID);
    public override void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        float fx = Mathf.Lerp(x, x + width, po.x), fy = Mathf.Lerp(y, y + height, po.y);
        int finalWidth = Mathf.FloorToInt(width + 0.5f), finalHeight = Mathf.FloorToInt(height + 0.5f);
        if (po.x == 0.5f) finalWidth = ((finalWidth >> 1) << 1);
        if (po.y == 0.5f) finalHeight = ((finalHeight >> 1) << 1);
        Transform t = transform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Floor(fx + 0.5f); pos.y = Mathf.Floor(fy + 0.5f);
        if (finalWidth < minWidth) finalWidth = minWidth;
        if (finalHeight < minHeight) finalHeight = minHeight;
        t.localPosition = pos;
        width = finalWidth; height = finalHeight;
    }
    /// <summary>
    /// Does nothing in this stub, so changing color, alpha, depth or size never triggers a rebuild;
    /// in NGUI it flags the widget so its panel rebuilds the geometry.
    /// </summary>
    public virtual void MarkAsChanged() { }
    public void SetDirty() { }
    public void RemoveFromPanel() { mPanel = null; }
    public UIPanel CreatePanel() { if (panel == null) mPanel = UIPanel.Find(transform, true, gameObject.layer); return mPanel; }
    public void CheckLayer() { }
    public void ResizeCollider() { if (autoResizeBoxCollider) NGUITools.UpdateWidgetCollider(gameObject); }
    /// <summary>
    /// Empty here, whereas NGUI's widget rounds its position and scale to whole values.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel) { mIsVisible = visibleByAlpha; mIsInFront = visibleByPanel; return true; }
    public bool UpdateTransform(int frame) => false;
    public bool UpdateGeometry(int frame) => false;
    public Bounds CalculateBounds() => CalculateBounds(null);
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] c = relativeParent == null ? localCorners : worldCorners;
        if (relativeParent != null) for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(c[i]);
        var b = new Bounds(c[0], Vector3.zero);
        for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
        return b;
    }
    public static int FullCompareFunc(UIWidget left, UIWidget right)
    {
        int val = UIPanel.CompareFunc(left.panel, right.panel);
        return val == 0 ? PanelCompareFunc(left, right) : val;
    }
    public static int PanelCompareFunc(UIWidget left, UIWidget right) => left.mDepth.CompareTo(right.mDepth);
    public virtual void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }
}

// Base of NGUI's widget containers (grids, tables, buttons, toggles, sliders...).
public abstract class UIWidgetContainer : MonoBehaviour { }
