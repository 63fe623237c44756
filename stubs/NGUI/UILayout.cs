// Stands in for NGUI: UIGrid, UITable, UIScrollView, UIWrapContent, UICenterOnChild, UIDragScrollView,
// SpringPanel and SpringPosition (children are placed and scrolled for real; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly = false;
    public bool hideInactive = true;
    public bool keepWithinPanel = false;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [SerializeField] bool sorted = false;
    protected bool mReposition = false;
    protected bool mInitDone = false;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        var list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorting != Sorting.None && arrangement != Arrangement.CellSnap)
        {
            if (sorting == Sorting.Alphabetic) StableSort(list, SortByName);
            else if (sorting == Sorting.Horizontal) StableSort(list, SortHorizontal);
            else if (sorting == Sorting.Vertical) StableSort(list, SortVertical);
            else if (onCustomSort != null) StableSort(list, onCustomSort);
            else Sort(list);
        }
        return list;
    }
    /// <summary>
    /// Insertion sort, so children that compare equal keep their sibling order. NGUI sorts with
    /// List.Sort, which does not promise that.
    /// </summary>
    internal static void StableSort(List<Transform> list, Comparison<Transform> cmp)
    {
        for (int i = 1; i < list.Count; ++i)
        {
            Transform item = list[i];
            int j = i - 1;
            for (; j >= 0 && cmp(list[j], item) > 0; --j) list[j + 1] = list[j];
            list[j + 1] = item;
        }
    }
    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }
    public int GetIndex(Transform trans) => GetChildList().IndexOf(trans);
    public void AddChild(Transform trans) => AddChild(trans, true);
    public void AddChild(Transform trans, bool sort)
    {
        if (trans == null) return;
        trans.parent = transform;
        ResetPosition(GetChildList());
    }
    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }
    protected virtual void Init() { mInitDone = true; }
    protected virtual void Start()
    {
        if (!mInitDone) Init();
        bool smooth = animateSmoothly;
        animateSmoothly = false;
        Reposition();
        animateSmoothly = smooth;
        enabled = false;
    }
    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }
    public static int SortByName(Transform a, Transform b) => string.Compare(a.name, b.name);
    public static int SortHorizontal(Transform a, Transform b) => a.localPosition.x.CompareTo(b.localPosition.x);
    public static int SortVertical(Transform a, Transform b) => b.localPosition.y.CompareTo(a.localPosition.y);
    protected virtual void Sort(List<Transform> list) { }

    // Places the listed children in cells, row by row (Horizontal) or column by column (Vertical).
    public virtual void Reposition()
    {
        if (!mInitDone) Init();
        if (sorted) { sorted = false; if (sorting == Sorting.None) sorting = Sorting.Alphabetic; }
        ResetPosition(GetChildList());
        if (keepWithinPanel) ConstrainWithinPanel();
        if (onReposition != null) onReposition();
    }
    public void ConstrainWithinPanel()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null) return;
        // Constrains each child on its own here, whereas NGUI's constrains the grid's own
        // transform as one block.
        foreach (var t in GetChildList()) panel.ConstrainTargetToBounds(t, true);
        var sv = NGUITools.Peek<UIScrollView>(panel.gameObject);
        if (sv != null) sv.UpdateScrollbars(true);
    }
    protected virtual void ResetPosition(List<Transform> list)
    {
        mReposition = false;
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            float depth = pos.z;
            if (arrangement == Arrangement.CellSnap)
            {
                if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
                if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
            }
            else pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
            // Children are always placed at once because animateSmoothly is never read. NGUI's
            // springs moved children into place with SpringPosition.
            t.localPosition = pos;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (pivot == UIWidget.Pivot.TopLeft) return;
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        float fx, fy;
        if (arrangement == Arrangement.Horizontal) { fx = Mathf.Lerp(0f, maxX * cellWidth, po.x); fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y); }
        else { fx = Mathf.Lerp(0f, maxY * cellWidth, po.x); fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y); }
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            pos.x -= fx; pos.y -= fy;
            t.localPosition = pos;
        }
    }
}

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public bool keepWithinPanel = false;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [SerializeField] bool sorted = false;
    protected bool mReposition = false;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorting != Sorting.None)
        {
            if (sorting == Sorting.Alphabetic) UIGrid.StableSort(list, UIGrid.SortByName);
            else if (sorting == Sorting.Horizontal) UIGrid.StableSort(list, UIGrid.SortHorizontal);
            else if (sorting == Sorting.Vertical) UIGrid.StableSort(list, UIGrid.SortVertical);
            else if (onCustomSort != null) UIGrid.StableSort(list, onCustomSort);
            else Sort(list);
        }
        return list;
    }
    protected virtual void Sort(List<Transform> list) => UIGrid.StableSort(list, UIGrid.SortByName);
    protected virtual void Start() { Reposition(); enabled = false; }
    protected virtual void LateUpdate() { if (mReposition) Reposition(); enabled = false; }

    // Lays the children out in rows of `columns` cells, each cell as big as its widgets' bounds.
    public virtual void Reposition()
    {
        if (sorted) { sorted = false; if (sorting == Sorting.None) sorting = Sorting.Alphabetic; }
        mReposition = false;
        List<Transform> children = GetChildList();
        int count = children.Count;
        int cols = columns > 0 ? columns : count;
        int rows = columns > 0 ? (count + columns - 1) / columns : 1;
        var bounds = new Bounds[count];
        var colWidth = new float[Math.Max(cols, 1)];
        var rowHeight = new float[Math.Max(rows, 1)];
        for (int i = 0; i < count; ++i)
        {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
            Vector3 scale = t.localScale;
            b.SetMinMax(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale));
            bounds[i] = b;
            int c = columns > 0 ? i % columns : i, r = columns > 0 ? i / columns : 0;
            colWidth[c] = Mathf.Max(colWidth[c], b.size.x);
            rowHeight[r] = Mathf.Max(rowHeight[r], b.size.y);
        }
        Vector2 po = NGUIMath.GetPivotOffset(cellAlignment);
        float yOffset = 0f;
        for (int r = 0, i = 0; r < rows; ++r)
        {
            float xOffset = 0f;
            for (int c = 0; c < cols && i < count; ++c, ++i)
            {
                Transform t = children[i];
                Bounds b = bounds[i];
                Vector3 pos = t.localPosition;
                pos.x = xOffset + padding.x - b.min.x + Mathf.Lerp(0f, colWidth[c] - b.size.x, po.x);
                if (direction == Direction.Down) pos.y = -yOffset - padding.y - b.max.y - Mathf.Lerp(rowHeight[r] - b.size.y, 0f, po.y);
                else pos.y = yOffset + padding.y - b.min.y + Mathf.Lerp(0f, rowHeight[r] - b.size.y, po.y);
                t.localPosition = pos;
                xOffset += colWidth[c] + padding.x * 2f;
            }
            yOffset += rowHeight[r] + padding.y * 2f;
        }
        if (pivot != UIWidget.Pivot.TopLeft && count > 0)
        {
            Vector2 pv = NGUIMath.GetPivotOffset(pivot);
            Bounds all = NGUIMath.CalculateRelativeWidgetBounds(transform);
            float fx = Mathf.Lerp(0f, all.size.x, pv.x), fy = Mathf.Lerp(-all.size.y, 0f, pv.y);
            foreach (Transform t in children) { Vector3 p = t.localPosition; p.x -= fx; p.y -= fy; t.localPosition = p; }
        }
        if (keepWithinPanel)
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel != null) panel.ConstrainTargetToBounds(transform, true);
        }
        if (onReposition != null) onReposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
    public delegate void OnDragNotification();
    public delegate bool OnDragConstraint(Vector3 constraint);

    public static BetterList<UIScrollView> list = new BetterList<UIScrollView>();
    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    /// <summary>
    /// constrainOnDrag, smoothDragStart, iOSDragEmulation, momentumAmount, dampenStrength and
    /// showScrollBars are never read in this stub. NGUI's uses them while dragging and in its
    /// per-frame momentum and scroll bar fading.
    /// </summary>
    public bool constrainOnDrag = false;
    public bool disableDragIfFits = false;
    public bool smoothDragStart = true;
    public bool iOSDragEmulation = true;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;
    public float dampenStrength = 9f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;
    public OnDragConstraint onDrag;
    [NonSerialized] public UICenterOnChild centerOnChild = null;
    [NonSerialized] public Vector3 currentMomentum = Vector3.zero;
    // Set false to have the content bounds measured again.
    [NonSerialized] public bool calculatedBounds = false;
    protected Bounds mBounds;
    protected bool mPressed = false;
    protected bool mShouldMove = false;
    protected bool mDragStarted = false;
    UIPanel mPanel;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool isDragging => mPressed && mDragStarted;
    public virtual Bounds bounds
    {
        get
        {
            if (!calculatedBounds)
            {
                calculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            }
            return mBounds;
        }
    }
    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f);
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f);
    /// <summary>
    /// Clip softness is not counted here, whereas NGUI's adds it on both sides of the content size
    /// before comparing with the panel.
    /// </summary>
    public virtual bool shouldMoveHorizontally { get { float size = bounds.size.x; return size > panel.finalClipRegion.z + 0.5f; } }
    public virtual bool shouldMoveVertically { get { float size = bounds.size.y; return size > panel.finalClipRegion.w + 0.5f; } }
    protected virtual bool shouldMove => !disableDragIfFits || (canMoveHorizontally && shouldMoveHorizontally) || (canMoveVertically && shouldMoveVertically);

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); mPressed = false; }

    public bool RestrictWithinBounds(bool instant) => RestrictWithinBounds(instant, true, true);
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        return ApplyConstraint(constraint, instant);
    }
    // Scrolls so that the given bounds (in this view's space) lie inside the panel.
    public bool RestrictWithinBounds(Bounds b, bool instant)
    {
        if (panel == null) return false;
        return ApplyConstraint(panel.CalculateConstrainOffset(b.min, b.max), instant);
    }
    bool ApplyConstraint(Vector3 constraint, bool instant)
    {
        if (!canMoveHorizontally) constraint.x = 0f;
        if (!canMoveVertically) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
        {
            Vector3 pos = transform.localPosition + constraint;
            pos.x = Mathf.Round(pos.x); pos.y = Mathf.Round(pos.y);
            SpringPanel.Begin(panel.gameObject, pos, 8f);
        }
        else
        {
            MoveRelative(constraint);
            currentMomentum = Vector3.zero;
        }
        return true;
    }
    public void DisableSpring() { var sp = NGUITools.Peek<SpringPanel>(gameObject); if (sp != null) sp.enabled = false; }
    public void ResetMoveFlag() { mPressed = false; mShouldMove = false; mDragStarted = false; currentMomentum = Vector3.zero; }
    public void UpdateScrollbars() => UpdateScrollbars(true);
    public virtual void UpdateScrollbars(bool recalculateBounds)
    {
        if (panel == null) return;
        if (recalculateBounds) calculatedBounds = false;
        if (horizontalScrollBar == null && verticalScrollBar == null) return;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        if (horizontalScrollBar != null && b.size.x > clip.z)
        {
            float range = b.size.x - clip.z;
            float left = clip.x - clip.z * 0.5f - b.min.x;
            SetBar(horizontalScrollBar, Mathf.Clamp01(left / range), clip.z / b.size.x);
        }
        if (verticalScrollBar != null && b.size.y > clip.w)
        {
            float range = b.size.y - clip.w;
            float top = b.max.y - (clip.y + clip.w * 0.5f);
            SetBar(verticalScrollBar, Mathf.Clamp01(top / range), clip.w / b.size.y);
        }
    }
    static void SetBar(UIProgressBar bar, float value, float size)
    {
        bar.value = value;
        if (bar is UIScrollBar sb) sb.barSize = Mathf.Clamp01(size);
    }
    // Moves the content so that the given fraction of it (0..1 on each axis) is in view.
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            transform.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        Vector4 cr = panel.baseClipRegion;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
        if (updateScrollbars) UpdateScrollbars(false);
    }
    public void InvalidateBounds() { calculatedBounds = false; }
    // Puts the content back at its start (the content pivot's corner in view).
    [ContextMenu("Reset Clipping Position")]
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        calculatedBounds = false;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }
    public void UpdatePosition()
    {
        if (horizontalScrollBar == null && verticalScrollBar == null) return;
        calculatedBounds = false;
        float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
        float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
        SetDragAmount(x, y, false);
        UpdateScrollbars(true);
    }
    public void OnScrollBar() => UpdatePosition();
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x; co.y -= relative.y;
        panel.clipOffset = co;
        UpdateScrollbars(false);
    }
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }
    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (pressed)
        {
            mShouldMove = shouldMove;
            if (!mShouldMove) return;
            mPressed = true;
            mDragStarted = false;
            currentMomentum = Vector3.zero;
            DisableSpring();
        }
        else if (mPressed)
        {
            mPressed = false;
            bool dragged = mDragStarted;
            mDragStarted = false;
            if (centerOnChild != null)
            {
                if (dragged && onDragFinished != null) onDragFinished();
                centerOnChild.Recenter();
                return;
            }
            if (dragged && restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
            if (dragged && onDragFinished != null) onDragFinished();
            // Called straight away on release, since nothing keeps moving afterwards here. NGUI's
            // calls it once momentum or the spring has brought the content to rest.
            if (dragged && onStoppedMoving != null) onStoppedMoving();
        }
    }
    // Moves the content by the current touch's delta (the drag has no momentum here).
    public void Drag()
    {
        if (!enabled || !mPressed || !mShouldMove) return;
        Vector2 delta = UICamera.currentTouch != null ? UICamera.currentTouch.delta : Vector2.zero;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        if (movement == Movement.Custom) offset = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
        if (onDrag != null && onDrag(offset)) return;
        MoveRelative(offset);
        if (onMomentumMove != null) onMomentumMove();
    }
    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f) return;
        DisableSpring();
        mShouldMove |= shouldMove;
        // Moves at once by delta times the factor times 100. For example, delta 1 with the 0.25
        // default shifts a vertical view's content 25 units down, then snaps it back inside the
        // panel. NGUI's instead adds the wheel to a momentum that plays out over later frames.
        Vector3 offset = canMoveVertically ? new Vector3(0f, -delta * scrollWheelFactor * 100f, 0f) : new Vector3(-delta * scrollWheelFactor * 100f, 0f, 0f);
        MoveRelative(offset);
        if (restrictWithinPanel) RestrictWithinBounds(true);
    }
    /// <summary>
    /// Empty, so pan input never moves this view. NGUI's passes it to the scroll bars, or to Scroll
    /// when there are none.
    /// </summary>
    public void OnPan(Vector2 delta) { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    [HideInInspector] [SerializeField] UIScrollView draggablePanel;
    void Start() { FindScrollView(); }
    void FindScrollView()
    {
        if (scrollView == null) scrollView = draggablePanel != null ? draggablePanel : NGUITools.FindInParents<UIScrollView>(transform);
    }
    void OnPress(bool pressed)
    {
        FindScrollView();
        if (scrollView != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Press(pressed);
    }
    void OnDrag(Vector2 delta)
    {
        FindScrollView();
        if (scrollView != null && NGUITools.GetActive(this)) scrollView.Drag();
    }
    void OnScroll(float delta)
    {
        FindScrollView();
        if (scrollView != null && NGUITools.GetActive(this)) scrollView.Scroll(delta);
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public bool cullContent = true;
    public int minIndex = 0;
    public int maxIndex = 0;
    public bool hideInactive = false;
    public OnInitializeItem onInitializeItem;
    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal = false;
    protected bool mFirstTime = true;
    protected List<Transform> mChildren = new List<Transform>();
    bool mHasStart;
    Vector3 mStartPanelPos;
    Vector2 mStartClipOffset;

    // The game's NGUI additions: the cached panel and scroll view, re-running onInitializeItem for
    // every child, and putting the panel back where it started.
    public UIPanel CachedPanel { get { if (mPanel == null) CacheScrollView(); return mPanel; } }
    public UIScrollView CachedView { get { if (mScroll == null) CacheScrollView(); return mScroll; } }
    public void UpdateAllItem(bool resetPanel = false)
    {
        if (resetPanel) ResetPanel();
        if (mChildren.Count == 0 || mTrans == null)
        {
            if (!CacheScrollView()) return;
            CollectChildren();
        }
        for (int i = 0; i < mChildren.Count; ++i) if (mChildren[i] != null) UpdateItem(mChildren[i], i);
    }
    public void ResetChildPos()
    {
        if (!CacheScrollView()) return;
        if (mChildren.Count == 0) CollectChildren();
        ResetChildPositions();
    }
    public void ResetPanel()
    {
        if (!CacheScrollView() || !mHasStart) return;
        SpringPanel.Stop(mPanel.gameObject);
        mScroll.currentMomentum = Vector3.zero;
        mPanel.transform.localPosition = mStartPanelPos;
        mPanel.clipOffset = mStartClipOffset;
    }

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        mFirstTime = false;
    }
    protected virtual void OnMove(UIPanel panel) => WrapContent();

    [ContextMenu("Sort Based on Scroll Movement")]
    public virtual void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView()) return;
        CollectChildren();
        if (mHorizontal) UIGrid.StableSort(mChildren, UIGrid.SortHorizontal);
        else UIGrid.StableSort(mChildren, UIGrid.SortVertical);
        ResetChildPositions();
    }
    [ContextMenu("Sort Alphabetically")]
    public virtual void SortAlphabetically()
    {
        if (!CacheScrollView()) return;
        CollectChildren();
        UIGrid.StableSort(mChildren, UIGrid.SortByName);
        ResetChildPositions();
    }
    void CollectChildren()
    {
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i)
        {
            Transform t = mTrans.GetChild(i);
            if (hideInactive && !t.gameObject.activeInHierarchy) continue;
            mChildren.Add(t);
        }
    }
    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null) return false;
        if (!mHasStart) { mHasStart = true; mStartPanelPos = mPanel.transform.localPosition; mStartClipOffset = mPanel.clipOffset; }
        if (mScroll.movement == UIScrollView.Movement.Horizontal) mHorizontal = true;
        else if (mScroll.movement == UIScrollView.Movement.Vertical) mHorizontal = false;
        else return false;
        return true;
    }
    public virtual void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }
    // Moves the children that left the panel's view to the other end and re-initializes them.
    public virtual void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0) { if (!CacheScrollView() || mChildren.Count == 0) return; }
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        for (int i = 0; i < 4; ++i) corners[i] = mTrans.InverseTransformPoint(corners[i]);
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        bool allWithinRange = true;
        float ext2 = extents * 2f;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            float shift = distance < -extents ? ext2 : (distance > extents ? -ext2 : 0f);
            if (shift != 0f)
            {
                if (mHorizontal) pos.x += shift; else pos.y += shift;
                int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    t.localPosition = pos;
                    UpdateItem(t, i);
                }
                else allWithinRange = false;
            }
            else if (mFirstTime) UpdateItem(t, i);
            if (cullContent)
            {
                float min = (mHorizontal ? corners[0].x : corners[0].y) - itemSize;
                float max = (mHorizontal ? corners[2].x : corners[2].y) + itemSize;
                float p = mHorizontal ? t.localPosition.x : t.localPosition.y;
                if (!UICamera.IsPressed(t.gameObject)) NGUITools.SetActive(t.gameObject, p > min && p < max, false);
            }
        }
        mScroll.restrictWithinPanel = !allWithinRange;
    }
    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem == null) return;
        int realIndex = mScroll != null && mScroll.movement == UIScrollView.Movement.Vertical
            ? Mathf.RoundToInt(item.localPosition.y / itemSize)
            : Mathf.RoundToInt(item.localPosition.x / itemSize);
        onInitializeItem(item.gameObject, index, realIndex);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public float springStrength = 8f;
    public float nextPageThreshold = 0f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;
    UIScrollView mScrollView;
    GameObject mCenteredObject;

    public GameObject centeredObject => mCenteredObject;
    void Start() { Recenter(); }
    void OnEnable() { if (mScrollView != null) { mScrollView.centerOnChild = this; Recenter(); } }
    void OnDisable() { if (mScrollView != null && mScrollView.centerOnChild == this) mScrollView.centerOnChild = null; }
    void OnDragFinished() { if (enabled) Recenter(); }
    void OnValidate() { nextPageThreshold = Mathf.Abs(nextPageThreshold); }

    // Centers the active child nearest to the panel's center.
    [ContextMenu("Execute")]
    public void Recenter()
    {
        // nextPageThreshold is never read, so a short swipe never turns a page. NGUI's moves on to
        // the neighbouring child when the drag passes that threshold.
        if (!FindScrollView() || transform.childCount == 0) return;
        Vector3[] corners = mScrollView.panel.worldCorners;
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        float min = float.MaxValue;
        Transform closest = null;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float sqr = Vector3.SqrMagnitude(t.position - panelCenter);
            if (sqr < min) { min = sqr; closest = t; }
        }
        CenterOn(closest, panelCenter);
    }
    bool FindScrollView()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null) return false;
            mScrollView.centerOnChild = this;
        }
        return mScrollView.panel != null;
    }
    void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target == null || mScrollView == null || mScrollView.panel == null) return;
        Transform panelTrans = mScrollView.panel.transform;
        mCenteredObject = target.gameObject;
        Vector3 cp = panelTrans.InverseTransformPoint(target.position);
        Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
        Vector3 localOffset = cp - cc;
        if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
        if (!mScrollView.canMoveVertically) localOffset.y = 0f;
        localOffset.z = 0f;
        SpringPanel.Begin(mScrollView.panel.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
        if (onCenter != null) onCenter(mCenteredObject);
    }
    public void CenterOn(Transform target)
    {
        if (!FindScrollView() || target == null) return;
        Vector3[] corners = mScrollView.panel.worldCorners;
        CenterOn(target, (corners[2] + corners[0]) * 0.5f);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public static SpringPanel current;
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    // Runs once when the spring next finishes, then is cleared.
    public OnFinished onFinishedOnce;
    UIPanel mPanel;
    UIScrollView mDrag;

    void Start() { mPanel = GetComponent<UIPanel>(); mDrag = NGUITools.Peek<UIScrollView>(gameObject); }
    void Update() { AdvanceTowardsPosition(); }
    protected virtual void AdvanceTowardsPosition()
    {
        if (mPanel == null) Start();
        float delta = RealTime.deltaTime;
        bool trigger = false;
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; trigger = true; }
        transform.localPosition = after;
        Vector3 offset = after - before;
        if (mPanel != null)
        {
            Vector2 cr = mPanel.clipOffset;
            cr.x -= offset.x; cr.y -= offset.y;
            mPanel.clipOffset = cr;
        }
        if (mDrag != null) mDrag.UpdateScrollbars(false);
        if (trigger)
        {
            current = this;
            if (onFinished != null) onFinished();
            if (onFinishedOnce != null) { var once = onFinishedOnce; onFinishedOnce = null; once(); }
            current = null;
        }
    }
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
    public static SpringPanel Stop(GameObject go)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp != null && sp.enabled) sp.enabled = false;
        return sp;
    }
}

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();
    public static SpringPosition current;
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public bool updateScrollView = false;
    public OnFinished onFinished;
    [SerializeField] GameObject eventReceiver;
    [SerializeField] public string callWhenFinished;

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Vector3 before = worldSpace ? transform.position : transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        // updateScrollView is never read, so a parent scroll view's bars are not refreshed as this
        // object moves, as NGUI's are.
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        if (worldSpace) transform.position = after; else transform.localPosition = after;
        if (!done) return;
        enabled = false;
        current = this;
        if (onFinished != null) onFinished();
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) NGUIInput.Send(eventReceiver, callWhenFinished, this);
        current = null;
    }
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled) sp.enabled = true;
        return sp;
    }
}
