/*
 * Base for an NGUI scroll list that recycles cell transforms. Placed cells live in `cells`, keyed
 * by cell index, and parked ones wait in a queue pool. Subclasses do the layout through
 * OnInitView, Drag, PoolPositionHasChange and ViewChangeLateUpdate. OnStart runs once: it measures
 * the template cell, subscribes to panel clip changes and to the data collection's DataChanged,
 * and then builds the view. When no dataCollectionMono is assigned, OnEnable and OnDisable rebuild
 * and clear the view. Cell input reaches OnItemSelect, which stores the selection in the data
 * collection and raises events. An optional vertical slider is kept in step with the panel, with a
 * guard flag so that neither side re-triggers the other.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Modules.UI
{
    [RequireComponent(typeof(UIScrollView))]
    public class UIBaseDataView : MonoBehaviour
    {
        public Action ViewCreated;
        public Action ViewChanged;
        public Action ViewSelected;
        public Action<int, Transform> CellChanged;
        /// <summary>
        /// Parked cell transforms. PoolEnqueue gives each one zero x/y scale and a "(cache)" name
        /// suffix, and PoolDequeue restores unit scale.
        /// </summary>
        protected Queue<Transform> _pool = new Queue<Transform>();
        /// <summary>
        /// ViewClear resets poolAnchor to -1 and poolCenter to 0.
        /// </summary>
        protected int poolAnchor = -1;
        protected float poolCenter = 0;
        /// <summary>
        /// Vertical center of the template cell relative to this view, measured once in OnStart;
        /// ResetPoolPosition moves parked cells back to this y.
        /// </summary>
        protected float poolInitCenter=0;
        protected int updateTimePoint = 0;
        GameObject asset;
        /// <summary>
        /// Maps a cell index to the transform currently placed for it; indexes with no entry have
        /// no placed cell.
        /// </summary>
        protected Dictionary<int, Transform> cells = new Dictionary<int, Transform>();
        protected Transform cachedTransform;
        public Transform CachedTransform
        {
            get
            {
                return cachedTransform;
            }
        }
        protected UIScrollView draggablePanel;
        public UIScrollView DraggablePanel
        {
            get
            {
                return draggablePanel;
            }
        }
        /// <summary>
        /// Set while one side of the slider/panel sync runs, so the change it causes does not call
        /// back into the other side.
        /// </summary>
        private bool mIgnoreCallbacks = false;
        public Action<int, int, string> ItemTouched;
        public Action<int, int, string> ItemClicked, ItemSelected;
        public Action<float> DropDownAction;

        /// <summary>
        /// Scroll mapping in SetPanelClipPos only applies when maxCellHeight is larger than
        /// panelClipHeight.
        /// </summary>
        protected float maxCellHeight;
        /// <summary>
        /// Read from the clip region height in Start, and only when a vertical scroll bar is
        /// assigned.
        /// </summary>
        protected float panelClipHeight;

        public GameObject resource;

        /// <summary>
        /// When true, selecting a cell moves the panel so that the cell lies within the clip area.
        /// </summary>
        [SerializeField]
        private bool cellRestrict = false;

        [SerializeField]
        private UISlider verticalScrollBar;

        /// <summary>
        /// awaked is set in Start rather than Awake; started is set when OnStart first runs;
        /// ViewClear resets inited and viewRefresh.
        /// </summary>
        protected bool awaked = false;
        protected bool started = false;
        protected bool actived = false;
        protected bool inited = false;
        /// <summary>
        /// Blocks a second ViewChangeLateUpdate while one is already pending.
        /// </summary>
        protected bool viewRefresh = false;

        protected int selectIndex;

        /// <summary>
        /// When not empty, this names a type whose public static Singleton property supplies the
        /// data collection.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private string dataCollectionName;
        [SerializeField]
        protected MonoBehaviour dataCollectionMono;
        private IDataCollection dataCollection;

        /// <summary>
        /// Builds a new list from the placed cells on every read.
        /// </summary>
        public List<Transform> cellCollection { get { return new List<Transform>(cells.Values); } }

        /// <summary>
        /// A change raises CellChanged first for the old index and then for the new one;
        /// OnCellChange skips -1 and any index with no placed cell.
        /// </summary>
        public int SelectIndex
        {
            get
            {
                return selectIndex;
            }
            set
            {
                if (selectIndex != value)
                {
                    int oldIndex = selectIndex;
                    selectIndex = value;
                    OnCellChange(oldIndex);
                    OnCellChange(selectIndex);
                }
            }
        }

        /// <summary>
        /// The base view reports no selected transform.
        /// </summary>
        public virtual Transform Selection { get { return null; } }

        /// <summary>
        /// Resolved lazily and cached. With no name, dataCollectionMono is cast to IDataCollection.
        /// Otherwise the named type's public static Singleton is read, and FlattenHierarchy also
        /// finds it when it is declared on a base type. The setter only fills an empty cache, so
        /// once a collection has been resolved, later assignments are ignored.
        /// </summary>
        public IDataCollection DataCollection
        {
            get
            {
                if (dataCollection == null)
                {
                    if (string.IsNullOrEmpty(dataCollectionName))
                    {
                        dataCollection = dataCollectionMono as IDataCollection;
                    }
                    else
                    {
                        // load from assembly
                        Type typeObject = Type.GetType(dataCollectionName);
                        BindingFlags binding = BindingFlags.Static | BindingFlags.FlattenHierarchy |
                                                    BindingFlags.Public;
                        PropertyInfo proper = typeObject.GetProperty("Singleton", binding);
                        dataCollection = proper.GetValue(null, null) as IDataCollection; ;
                    }
                }
                return dataCollection;
            }
            set 
            {
                if (dataCollection == null)
                {
                    dataCollection = value;
                }
               
            }
        }

        /// <summary>
        /// Returns null for an index that has no placed cell.
        /// </summary>
        public Transform this[int index]
        {
            get
            {
                if (!cells.ContainsKey(index)) return null;

                return cells[index];
            }
        }

        /// <summary>
        /// Routes the scroll view's drag events to the virtual Drag before the subclass OnAwake
        /// hook runs.
        /// </summary>
        void Awake()
        {
            updateTimePoint = 1;
            cachedTransform = transform;
            draggablePanel = GetComponent<UIScrollView>();
            draggablePanel.onDrag += Drag;
            OnAwake();
        }

        protected virtual void OnAwake()
        {

        }

        /// <summary>
        /// Unity calls OnEnable before the first Start; awaked is still false then, so OnEnable
        /// does not start OnStart and Start does it here. Later OnEnable calls take the started or
        /// awaked branch instead.
        /// </summary>
        void Start()
        {
            awaked = true;
            if (verticalScrollBar != null)
            {
                panelClipHeight = draggablePanel.panel.baseClipRegion.w;
                verticalScrollBar.value = 0;
                // EventDelegate.Set replaces the slider's onChange handlers, and the momentum
                // callback is assigned outright, so the view owns both.
                EventDelegate.Set(verticalScrollBar.onChange, OnScrollBar);
                draggablePanel.onMomentumMove = OnPanelMove;
            }
            StartCoroutine(OnStart());
        }

        void OnDestroy()
        {
            // Before OnStart has run there is no pool and no DataChanged subscription to undo.
            if (!started) return;
            foreach (Transform trans in _pool)
            {
                DestroyImmediate(trans.gameObject);
            }
            cells.Clear();
            _pool.Clear();
            DataCollection.DataChanged -= HandleDataChanged;
        }

        void OnEnable()
        {
            // A view that has already started only re-initialises through OnActive, which returns
            // early if the view is still marked active.
            if (started)
            {
                StartCoroutine(OnActive());
            }
            else if (awaked)
            {
                StartCoroutine(OnStart());
            }

            // 是否为个人收集管理
            if (dataCollectionMono == null)
            {
                OnInitView();

                draggablePanel.enabled = true;
            }
        }

        void OnDisable()
        {
            // 是否为个人收集管理
            if (dataCollectionMono == null)
            {
                ViewClear();

                draggablePanel.enabled = false;
            }
            // Deactivating the GameObject clears actived, so the next OnEnable rebuilds through
            // OnActive. Disabling only the component leaves actived true, and OnActive then
            // returns at once.
            actived = gameObject.activeInHierarchy;
        }

        protected virtual IEnumerator OnStart()
        {
            if (!started)
            {
                // The first PoolDequeue finds the pool empty while started is still false, so it
                // returns the resource template's own transform. The template is renamed
                // "<name>:0", measured, and then parked as the first pooled cell with its scale
                // set to zero.
                asset = resource;
                Transform trans = PoolDequeue();
                trans.name = asset.name + ":" + 0;

                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, trans);
                poolInitCenter = bounds.center.y;
                PoolEnqueue(trans);

                started = true;
                actived = true;

                if (ViewCreated != null)
                {
                    ViewCreated();
                }

                draggablePanel.panel.onClipRangeChange += PoolPositionHasChange;
                // cells is still empty here, so this setter raises no CellChanged; it only copies
                // the stored selection.
                SelectIndex = DataCollection.selectIndex;
                DataCollection.DataChanged += HandleDataChanged;
                OnInitView();
            }
            yield break;
        }

        IEnumerator OnActive()
        {
            // Runs only for a started view that is not already marked active.
            if (!started || actived)
                yield break;

            actived = true;
            OnInitView();
            yield break;
        }

        /// <summary>
        /// Hook where subclasses place cells; the base does nothing.
        /// </summary>
        protected virtual void OnInitView()
        {

        }

        /// <summary>
        /// 派发点击事件
        /// </summary>
        /// <param name="item"></param>
        /// <param name="message"></param>
        public void OnItemTouch(UIDataCell item, string message)
        {
            if (ItemTouched != null)
            {
                // Listeners get the cell index, the data index mapped through GetDataIndex, and
                // the message.
                ItemTouched(item.CellIndex, GetDataIndex(item.CellIndex) , message);
            }
        }

        /// <summary>
        /// 派发点击事件
        /// </summary>
        /// <param name="item"></param>
        /// <param name="message"></param>
        public void OnItemClick(UIDataCell item, string message)
        {
            if (ItemClicked != null)
            {
                ItemClicked(item.CellIndex, GetDataIndex(item.CellIndex), message);
            }
        }

        /// <summary>
        /// 派发点击事件
        /// </summary>
        /// <param name="item"></param>
        /// <param name="message"></param>
        public virtual void OnItemSelect(UIDataCell item, string message)
        {
            // Reselecting the current index does nothing. ItemSelected is raised before the
            // selection is stored, so listeners still see the old index in the data collection.
            if (dataCollection.selectIndex == item.CellIndex)
                return;

            if (ItemSelected != null)
            {
                ItemSelected(item.CellIndex, GetDataIndex(item.CellIndex), message);
            }

            // Writes the field directly instead of using SelectIndex, so this path raises no
            // CellChanged.
            selectIndex = item.CellIndex;
            DataCollection.selectIndex = selectIndex;
            if (cellRestrict)
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cells[selectIndex]);
                draggablePanel.RestrictWithinBounds(bounds, false);
            }

            OnViewSelect();
        }

        public void OnViewSelect()
        {
            if (ViewSelected != null)
            {
                ViewSelected();
            }
        }

        public void SetScrollBarActive(bool active)
        {
            if (verticalScrollBar != null)
            {
                verticalScrollBar.gameObject.SetActive(active);
            }
        }

        private void OnScrollBar()
        {
            if (!mIgnoreCallbacks)
            {
                mIgnoreCallbacks = true;
                SetPanelClipPos(verticalScrollBar.value);
                mIgnoreCallbacks = false;
            }
        }

        /// <summary>
        /// Maps a slider value to a panel offset. For example, maxCellHeight 1000, panelClipHeight
        /// 400 and mScroll 0.25 give offset.y 150: the panel moves up 150 and clipOffset.y becomes
        /// -150. Drag(Vector3.zero) then lets subclasses reposition their cells. When the content
        /// fits inside the clip height, nothing moves.
        /// </summary>
        private void SetPanelClipPos(float mScroll)
        {
            if (maxCellHeight > panelClipHeight)
            {
                Vector2 offset = draggablePanel.panel.clipOffset;
                offset.y = (maxCellHeight - panelClipHeight) * mScroll;
                draggablePanel.panel.cachedTransform.localPosition = offset;
                offset.y *= -1f;
                draggablePanel.panel.clipOffset = offset;
                Drag(Vector3.zero);
            }
        }

        private void OnPanelMove()
        {
            if (!mIgnoreCallbacks)
            {
                mIgnoreCallbacks = true;
                verticalScrollBar.value = GetCurrentScrollValue();
                mIgnoreCallbacks = false;
            }
        }

        /// <summary>
        /// The inverse of SetPanelClipPos: panel y 150 with a range of 600 gives 0.25. The result
        /// is clamped to 0..1, so overscroll pins the slider at its ends.
        /// </summary>
        private float GetCurrentScrollValue()
        {
            if (draggablePanel.panel != null)
            {
                return Mathf.Clamp01(draggablePanel.panel.cachedTransform.localPosition.y / (maxCellHeight - panelClipHeight));
            }
            return 0;
        }

        protected void OnCellChange(int index)
        {
            if (index != -1 && cells.ContainsKey(index))
            {
                OnCellChange(index, cells[index]);
            }
        }

        protected void OnCellChange(int index, Transform cell)
        {
            if (CellChanged != null)
            {
                CellChanged(index, cell);
            }
        }

        /// <summary>
        /// Called from scroll view drags and after slider moves; the base reports false.
        /// </summary>
        protected virtual bool Drag(Vector3 constraint)
        {
            return false;
        }

        protected void HandleDataChanged()
        {
            // Changes that arrive while the view is disabled or inactive are ignored. Otherwise
            // the view rebuilds, and after a subclass has set inited, at most one
            // ViewChangeLateUpdate is queued until ViewClear resets viewRefresh.
            if (enabled && this.gameObject.activeInHierarchy)
            {
                OnInitView();
                if (inited && !viewRefresh)
                {
                    viewRefresh = true;
                    StartCoroutine(ViewChangeLateUpdate());
                }
            }
        }

        /// <summary>
        /// The base coroutine only waits one frame.
        /// </summary>
        protected virtual IEnumerator ViewChangeLateUpdate()
        {
            yield return 1;
        }

        protected void OnViewChange()
        {
            if (ViewChanged != null)
            {
                ViewChanged();
            }
        }

        /// <summary>
        /// The base maps a cell index to the same data index.
        /// </summary>
        public virtual int GetDataIndex(int cellIndex)
        {
            return cellIndex;
        }

        public object GetViewDataAt(int cellIndex)
        {
            int dataIndex = GetDataIndex(cellIndex);
            return DataCollection.GetDataValueAt(dataIndex);
        }

        /// <summary>
        /// With an empty pool this returns the resource template itself before the view has
        /// started, or a copy of it afterwards, and sets each child panel depth one above this
        /// view's panel.
        /// </summary>
        protected Transform PoolDequeue()
        {
            Transform trans = null;
            if (_pool.Count == 0)
            {
                trans = started ? NGUITools.AddChild(gameObject, asset).transform : asset.transform;
                UIPanel[] panels = trans.GetComponentsInChildren<UIPanel>(true);
                foreach (var item in panels)
                {
                    item.depth = GetComponent<UIPanel>().depth + 1;
                }
                UIDataCell cell = trans.GetComponent<UIDataCell>();
                if (cell != null)
                {
                    cell.DataView = this;
                }
            }
            else
            {
                trans = _pool.Dequeue();
            }

            // Both new and reused cells are reset to unit scale, identity rotation and zero
            // position, which undoes the zero scale set by PoolEnqueue.
            trans.localScale = Vector3.one;
            trans.localRotation = Quaternion.identity;
            trans.localPosition = Vector3.zero;

            return trans;
        }

        /// <summary>
        /// A transform already in the pool is ignored. Otherwise its x/y scale is set to zero to
        /// hide it, its y is moved to 0 while x is kept, and "(cache)" is appended to its name.
        /// </summary>
        protected void PoolEnqueue(Transform cache)
        {
            if (!_pool.Contains(cache))
            {
                cache.localScale = new Vector3(0, 0, 1);
                cache.localPosition -= new Vector3(0, cache.localPosition.y);
                cache.name = cache.name + "(cache)";
                _pool.Enqueue(cache);
            }
        }

        /// <summary>
        /// Moves each parked cell to y = poolInitCenter and keeps x and z; for example, y 0 with
        /// poolInitCenter -40 becomes -40.
        /// </summary>
        protected void ResetPoolPosition()
        {
            foreach (var item in _pool)
            {
                item.localPosition += new Vector3(0, poolInitCenter - item.localPosition.y);
            }
        }

        protected virtual void PoolPositionHasChange(Vector4 panelClipRange)
        {

        }

        /// <summary>
        /// Parks every placed cell; removing them from `cells` is left to the caller, as ViewClear
        /// does.
        /// </summary>
        protected virtual void ResetPoolCells()
        {
            foreach (Transform item in cells.Values)
            {
                PoolEnqueue(item);
            }
        }

        /// <summary>
        /// The order matters: cells are parked first, then moved to the template center, and only
        /// then is the index map emptied. StopAllCoroutines also cancels a pending
        /// ViewChangeLateUpdate, which is why viewRefresh is reset before it.
        /// </summary>
        public void ViewClear()
        {
            if (draggablePanel != null)
            {
                draggablePanel.DisableSpring();
            }
            ResetPoolCells();
       
            ResetPoolPosition();
            cells.Clear();
            poolAnchor = -1;
            poolCenter = 0;
            inited = false;
            viewRefresh = false;

            StopAllCoroutines();

            OnViewClear();
        }

        protected virtual void OnViewClear()
        {
            
        }

        public void ViewReset()
        {
            ViewClear();
            OnInitView();
        }

		/// <summary>
		/// 获取资源名字
		/// </summary>
		/// <returns></returns>
        protected virtual string GetAssetName()
        {
            return asset.name;
        }

        /// <summary>
        /// Only acts when cell 0 is placed. Despite its name, clipCenter is the clip region's top
        /// edge, its center y plus half its height. With y 0 and height 400 the edge is at 200; if
        /// the first cell's top sits at 150 and distance is 10, the panel moves up by 40, leaving
        /// that top 10 below the edge.
        /// </summary>
        public void RestToTop(float distance)
        {
            if (ContainsZero())
            {
                Transform trans = cells[0];
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, trans);
                float clipCenter = draggablePanel.panel.finalClipRegion.y + (draggablePanel.panel.finalClipRegion.w * 0.5f);
                if (bounds.max.y < clipCenter)
                {
                    draggablePanel.DisableSpring();
                    draggablePanel.ResetMoveFlag();
                    draggablePanel.MoveRelative(new Vector3(0, clipCenter - bounds.max.y - distance));
                    OnRestToTop();
                }
            }
        }

        protected virtual void OnRestToTop()
        {

        }

        /// <summary>
        /// Returns the first cell's top minus the clip region's top edge, so a negative value means
        /// the first cell has been pulled below the edge. When cell 0 is not placed it returns 1.
        /// </summary>
        public float IsDragToHead()
        {
            if (ContainsZero())
            {
                Transform trans = cells[0];
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, trans);
                float clipCenter = draggablePanel.panel.finalClipRegion.y + (draggablePanel.panel.finalClipRegion.w * 0.5f);

                return bounds.max.y - clipCenter;
            }
            return 1;
        }

        public bool IsDragToEnd()
        {
            return ContainsLast();
        }

        /// <summary>
        /// True when the cell for the last data item is placed and its top lies above the clip
        /// region's bottom edge plus 10. With y 0 and height 400 that threshold is -190.
        /// </summary>
        public bool IsDragToBottom()
        {
            if(cells.Count > 0 && cells.ContainsKey(DataCollection.count - 1))
            {
                Transform trans = cells[DataCollection.count - 1];
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, trans);
                return (bounds.max.y > draggablePanel.panel.finalClipRegion.y - draggablePanel.panel.finalClipRegion.w * 0.5f + 10);
            }
            return false;
        }

        public bool ContainsZero()
        {
            return (cells.Count > 0 && cells.ContainsKey(0));
        }

        public bool ContainsLast()
        {

            // With an empty collection the key checked is -1, which normally has no cell.
            return (cells.Count > 0 && cells.ContainsKey(DataCollection.count - 1));
        }

        /// <summary>
        /// Parents the header under the view and resets its transform. If cell 0 is placed, the
        /// header is raised so that its bottom meets the first cell's top: with a cell top of 100
        /// and a header bottom of -20 at the origin, the header moves to y 120.
        /// </summary>
        public void UpdateHeader(Transform trans)
        {
            trans.parent = cachedTransform;
            trans.localScale = Vector3.one;
            trans.localRotation = Quaternion.identity;
            trans.localPosition = Vector3.zero;
            if (cells.Count > 0)
            {
                if (ContainsZero())
                {
                    Transform first = cells[0];
                    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, first);
                    Bounds tb = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, trans);
                    trans.localPosition = new Vector3(0, bounds.max.y - tb.min.y);
                }
            }
        }
    }
}
