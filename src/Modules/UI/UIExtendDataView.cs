/*
 * Virtualizes a scrolling NGUI list whose cells may come from several prefabs and differ in size.
 * Only cells inside the panel's clip area exist; the rest sit in per-prefab recycle queues. Cells
 * flow into rows under vertical scrolling or columns under horizontal scrolling, and a new line
 * starts when the next cell would pass the clip edge. Each cell's position and bounds are measured
 * once and cached in m_CellInfos, grouped by m_LineInfos. UpdateCells runs on init, on every drag
 * and on each data refresh, and walks these caches to create visible cells and recycle those that
 * left the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace Modules.UI
{
    [RequireComponent(typeof (UIPanel))]
    public class UIExtendDataView : UIBaseDataView
    {
        /// <summary>
        /// Cell prefabs. An index into this array is an asset index, shared with m_Assets and
        /// m_Pools, and an empty array means the base class's single resource is used.
        /// </summary>
        [SerializeField] private GameObject[] m_Resources;
        /// <summary>
        /// Maps a cell index to an asset index; without it, every cell uses asset 0.
        /// </summary>
        public Func<int, int> OnResourceHandler;
        [SerializeField] private float m_PaddingY = 0;
        [SerializeField] private float m_PaddingX = 0;

        private List<Queue<Transform>> m_Pools = new List<Queue<Transform>>();
        private List<GameObject> m_Assets = new List<GameObject>();
        /// <summary>
        /// Remembers which pool each instantiated cell belongs to. Entries are never removed, so a
        /// recycled cell always returns to its own queue.
        /// </summary>
        private Dictionary<Transform, int> m_CellsAssetIndex = new Dictionary<Transform, int>();
        /// <summary>
        /// Layout cache keyed by cell index. Once an entry is written, every later pass reuses it
        /// until the cache is cleared.
        /// </summary>
        private Dictionary<int, CellInfo> m_CellInfos = new Dictionary<int, CellInfo>();
        private List<LineInfo> m_LineInfos = new List<LineInfo>();
        private LayoutType m_LayoutType;
        private float m_AnchorX;
        private float m_AnchorY;
        /// <summary>
        /// Range of lines that currently hold live cells. An m_MaxLineIndex of -1 marks that no
        /// layout exists yet, which makes the next UpdateCells start from cell 0.
        /// </summary>
        private int m_MinLineIndex;
        private int m_MaxLineIndex = -1;
        private int m_ViewCount;
        /// <summary>
        /// Height of the last prefab measured plus m_PaddingY; it is only used to estimate the
        /// total content height for the scroll bar.
        /// </summary>
        private float m_CellHeight;

        private Vector3 m_DragLocationPos;
        private Vector2 m_ClipOffset;
        private bool m_IsDataTypeChanged;

        private class LineInfo
        {
            public int m_MinIndex;
            public int m_MaxIndex;
            /// <summary>
            /// Despite the name, this is the line's furthest extent across the flow: the lowest
            /// bottom edge for rows, the rightmost edge for columns.
            /// </summary>
            public float m_MinY;
        }

        private class CellInfo
        {
            public Vector3 m_Location;
            public Bounds m_RelativeBounds;
            public int m_LineIndex;
        }

        protected override void OnAwake()
        {
            // Captured so that each fresh layout can put the scroll view back where it started.
            m_DragLocationPos = draggablePanel.transform.localPosition;
            m_ClipOffset = GetComponent<UIPanel>().clipOffset;
        }

        protected override IEnumerator OnStart()
        {
            if (started) yield break;
            if (m_Resources.Length == 0)
            {
                m_Resources = new GameObject[1] {resource};
            }

            m_Assets.Clear();
            m_Pools.Clear();
            for (int i = 0, count = m_Resources.Length; i < count; i++)
            {
                GameObject item = m_Resources[i];
                m_Assets.Add(item);
                m_Pools.Add(new Queue<Transform>());

                // Instantiates one cell of each prefab just to measure it, then parks it in that
                // prefab's queue for reuse.
                Transform cache = PoolDequeueByAssetIndex(i);
                cache.name = item.name + ":" + 0;
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cache);
                m_CellHeight = bounds.size.y + m_PaddingY;
                poolInitCenter = bounds.center.y;
                PoolEnqueueByAssetIndex(cache, i);
            }

            started = true;
            actived = true;

            if (ViewCreated != null)
                ViewCreated();

            draggablePanel.panel.onClipRangeChange += PoolPositionHasChange;
            
            SelectIndex = DataCollection.selectIndex;
            DataCollection.DataChanged += HandleDataChanged;
            
            OnInitView();
        }

        protected override void OnInitView()
        {
            if (inited || !started || !actived || m_Assets == null || m_Assets.Count == 0 || DataCollection == null)
                return;

            // Horizontal scrolling lays cells out in columns (FlowVertical); any other movement
            // lays them out in rows (FlowHorizontal).
            m_LayoutType = Mathf.Approximately(draggablePanel.movement == UIScrollView.Movement.Horizontal ? 1 : 0, 1)
                ? LayoutType.FlowVertical
                : LayoutType.FlowHorizontal;

            m_ViewCount = DataCollection.capacity;
            // An estimate only: capacity times the measured cell height. For example, 20 cells of
            // height 50 with padding 10 give 1200, which shows the scroll bar for a clip area 600
            // high.
            maxCellHeight = m_ViewCount * m_CellHeight;
            SetScrollBarActive(maxCellHeight > draggablePanel.panel.baseClipRegion.w);

            // Top-left corner of the clip region: for a region centred at (0, 0) and sized 400 ×
            // 600 this is (-200, 300).
            m_AnchorX = draggablePanel.panel.baseClipRegion.x - draggablePanel.panel.baseClipRegion.z * 0.5f;
            m_AnchorY = draggablePanel.panel.baseClipRegion.y + draggablePanel.panel.baseClipRegion.w * 0.5f;

            ResetPoolPosition();
            UpdateCells();

            draggablePanel.calculatedBounds = false;
            inited = true;
        }

        private string GetAssetNameByCellIndex(int cellIndex)
        {
            int assetIndex = GetAssetIndex(cellIndex);
            return m_Assets[assetIndex].name;
        }

        private Transform CreateCell(int index)
        {
            Transform cell = PoolDequeueByCellIndex(index);
            cell.name = GetAssetNameByCellIndex(index) + ":" + index;
            cells.Add(index, cell);
            OnCellChange(index, cell);
            return cell;
        }

        private int GetAssetIndex(int cellIndex)
        {
            if (OnResourceHandler != null)
            {
                return OnResourceHandler(cellIndex);
            }

            return 0;
        }

        
        /// <summary>
        /// Reuses a parked cell or instantiates a new one, then lifts its nested panels one depth
        /// above this panel. It also resets the cell's transform to the origin, which UpdateCells
        /// relies on when it first measures the cell.
        /// </summary>
        private Transform PoolDequeueByAssetIndex(int assetIndex)
        {
            GameObject item = m_Assets[assetIndex];
            Queue<Transform> pool = m_Pools[assetIndex];
            Transform cache = null;
            if (pool.Count == 0)
            {
                cache = LoadGameObject(item, gameObject).transform;
                UIDataCell view = cache.GetComponent<UIDataCell>();

                if (view != null)
                {
                    view.DataView = this;
                }
            }
            else
            {
                cache = pool.Dequeue();
            }

            UIPanel[] panels = cache.GetComponentsInChildren<UIPanel>(true);
            foreach (var panel in panels)
            {
                panel.depth = GetComponent<UIPanel>().depth + 1;
            }

            cache.localScale = Vector3.one;
            cache.localRotation = Quaternion.identity;
            cache.localPosition = Vector3.zero;
            if (!m_CellsAssetIndex.ContainsKey(cache))
            {
                m_CellsAssetIndex.Add(cache, assetIndex);
            }

            return cache;
        }

        public GameObject LoadGameObject(UnityEngine.Object resource, GameObject parent)
        {
            UIPanel panel = UIPanel.Find(parent.transform);
            NGUITools.CalculateNextDepth(panel == null ? parent : panel.gameObject);

            GameObject ps = resource as GameObject;

            UISprite background = ps.GetComponent<UISprite>();
            if (background != null)
            {
                background.MakePixelPerfect();
            }

            // The prefab's local transform is reapplied after AddChild, so the new cell keeps the
            // offset, rotation and scale it was authored with.
            Vector3 _localPos = ps.transform.localPosition;
            Quaternion _localRot = ps.transform.localRotation;
            Vector3 _localScale = ps.transform.localScale;

            GameObject go = NGUITools.AddChild(parent, resource as GameObject);
            go.SetActive(true);
            go.transform.localPosition = _localPos;
            go.transform.localRotation = _localRot;
            go.transform.localScale = _localScale;
            go.name = ps.name;

            if (parent != null)
            {
                // Runs over every child of parent, not only the new cell.
                Traversal(parent.transform);
            }

            return go;
        }

        /// <summary>
        /// Gives every descendant its parent's layer. Each object is briefly activated while its
        /// children are visited, and its own active state is then restored.
        /// </summary>
        private static void Traversal(Transform root)
        {
            for (int i = 0; i != root.childCount; i++)
            {
                Transform tran = root.GetChild(i);
                bool b = tran.gameObject.activeSelf;
                tran.gameObject.SetActive(true);
                tran.gameObject.layer = root.gameObject.layer;
                Traversal(tran);
                tran.gameObject.SetActive(b);
            }
        }

        private Transform PoolDequeueByCellIndex(int cellIndex)
        {
            int assetIndex = GetAssetIndex(cellIndex);
            return PoolDequeueByAssetIndex(assetIndex);
        }

        private void PoolEnqueueByCellIndex(Transform cache)
        {
            int assetIndex = m_CellsAssetIndex[cache];
            PoolEnqueueByAssetIndex(cache, assetIndex);
        }

        /// <summary>
        /// A cell already in the queue is left alone, so recycling it twice cannot hand the same
        /// Transform out twice. Parking it with scale (0, 0, 1) and y set to 0 hides it without
        /// deactivating it.
        /// </summary>
        private void PoolEnqueueByAssetIndex(Transform cache, int assetIndex)
        {
            Queue<Transform> pool = m_Pools[assetIndex];
            if (!pool.Contains(cache))
            {
                cache.localScale = new Vector3(0, 0, 1);
                cache.localPosition -= new Vector3(0, cache.localPosition.y);
                cache.name += "(cache)";
                pool.Enqueue(cache);
            }
        }

        /// <summary>
        /// Live cells are replaced freely, but layout info is only written the first time an index
        /// is placed.
        /// </summary>
        private void AddToCells(int index, Transform cell, Bounds bounds, int curLine)
        {
            if (!cells.ContainsKey(index))
            {
                cells.Add(index, cell);
            }
            else
            {
                cells[index] = cell;
            }

            if (!m_CellInfos.ContainsKey(index))
            {
                CellInfo info = new CellInfo()
                {
                    m_Location = cell.localPosition,
                    m_RelativeBounds = bounds,
                    m_LineIndex = curLine
                };

                m_CellInfos.Add(index, info);
            }
        }

        /// <summary>
        /// Recycles every live cell of the line when the line's first cell is outside the clip
        /// area, and returns whether it did. Only the first cell is tested.
        /// </summary>
        private bool RemoveLine(int line)
        {
            int min = m_LineInfos[line].m_MinIndex;
            int max = m_LineInfos[line].m_MaxIndex;
            if (cells.ContainsKey(min) && !draggablePanel.panel.IsVisible(cells[min]))
            {
                for (int index = min; index <= max; index++)
                {
                    if (cells.ContainsKey(index))
                    {
                        PoolEnqueueByCellIndex(cells[index]);
                        cells.Remove(index);
                    }
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Runs in three passes. The forward pass extends the layout past the last live line,
        /// measuring and placing any cell with no cached info. The second pass re-places cells from
        /// the last known cell back to the first live line. The third walks back from the first
        /// live line towards cell 0 to fill space revealed at the start. Cells that leave the view
        /// are recycled, and the line range moves to match.
        /// </summary>
        private void UpdateCells()
        {
            if (m_ViewCount == 0)
            {
                ResetPoolPosition();
                return;
            }
            
            float anchorX = 0;
            float anchorY = 0;
            
            int index = 0;
            int curLine = 0;
            int max = 0;
            CellInfo info = null;

            int i = m_MinLineIndex;
            bool flag = false;
            // On the first pass after a clear, invisible cells do not stop the forward loop until
            // a visible cell opens a second line.
            bool isFirstRunning = (m_MaxLineIndex == -1);
            bool startedFirstRunning = isFirstRunning;

            int maxLineMinIndex = m_MaxLineIndex;

            if (isFirstRunning)
            {
                draggablePanel.transform.localPosition = m_DragLocationPos;
                draggablePanel.panel.clipOffset = m_ClipOffset;
                anchorX = m_AnchorX;
                anchorY = draggablePanel.panel.finalClipRegion.y + draggablePanel.panel.finalClipRegion.w * 0.5f;
                index = 0;
            }
            else
            {
                // Later passes resume after the last cell of the last live line, using that cell's
                // cached info as the previous cell.
                max = m_LineInfos[m_MaxLineIndex].m_MaxIndex;
                info = m_CellInfos[max];
                index = max + 1;
            }

            while (index < m_ViewCount)
            {
                Transform cell;
                if (cells.ContainsKey(index))
                {
                    cell = cells[index];
                }
                else
                {
                    cell = CreateCell(index);
                }

                if (m_CellInfos.ContainsKey(index))
                {
                    cell.localPosition = m_CellInfos[index].m_Location;
                }
                else
                {
                    // A newly created cell sits at the origin, so these bounds are its own extent
                    // relative to this view.
                    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cell);
                    if (m_LayoutType == LayoutType.FlowHorizontal)
                    {
                        // Candidate slot next to the previous cell: for rows, to its right with
                        // m_PaddingX and top-aligned; for columns, below it with m_PaddingY and
                        // left-aligned.
                        anchorX = info != null ? info.m_RelativeBounds.max.x + m_PaddingX : anchorX;
                        anchorY = info != null ? info.m_RelativeBounds.max.y : anchorY;
                    }
                    else
                    {
                        anchorX = info != null ? info.m_RelativeBounds.min.x : anchorX;
                        anchorY = info != null ? info.m_RelativeBounds.min.y - m_PaddingY : anchorY;
                    }

                    curLine = info != null ? info.m_LineIndex : -1;

                    bool b = true;

                    if (info != null)
                    {
                        // The first cell always opens a line, and later cells open one when they
                        // would overflow the clip size. For rows 400 wide with m_AnchorX -200, a
                        // cell 60 wide at anchorX 160 gives 160 + 200 + 60 = 420 ≥ 400, so it
                        // wraps.
                        b = m_LayoutType == LayoutType.FlowHorizontal
                            ? (anchorX - m_AnchorX + bounds.size.x >= draggablePanel.panel.finalClipRegion.z)
                            : (m_AnchorY - anchorY + bounds.size.y >= draggablePanel.panel.finalClipRegion.w);
                    }


                    if (b)
                    {
                        LineInfo lineInfo = new LineInfo();

                        lineInfo.m_MinIndex = index;
                        m_LineInfos.Add(lineInfo);
                        if (m_LayoutType == LayoutType.FlowHorizontal)
                        {
                            anchorX = m_AnchorX;
                            // A new row starts at the left edge, below the previous row's lowest
                            // bottom; a new column starts at the top, right of the previous
                            // column's rightmost edge. The ±1000 values are seeds that the first
                            // cell's edge replaces through the Min or Max below.
                            anchorY = info != null ? m_LineInfos[info.m_LineIndex].m_MinY - m_PaddingY : anchorY;
                            lineInfo.m_MinY = 1000;
                        }
                        else
                        {
                            anchorY = m_AnchorY;
                            anchorX = info != null ? m_LineInfos[info.m_LineIndex].m_MinY + m_PaddingX : anchorX;
                            lineInfo.m_MinY = -1000;
                        }

                        curLine++;
                    }

                    // Moves the cell so its top-left bound lands on the anchor. With anchor (-200,
                    // 300) and bounds min.x -50 and max.y 40, the position is (-150, 260).
                    cell.localPosition = new Vector3(anchorX - bounds.min.x, anchorY - bounds.max.y, 0);

                    bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cell);
                    AddToCells(index, cell, bounds, curLine);

                    m_LineInfos[curLine].m_MaxIndex = index;
                    m_LineInfos[curLine].m_MinY = m_LayoutType == LayoutType.FlowHorizontal
                        ? (index == 0 ? bounds.min.y : Math.Min(bounds.min.y, m_LineInfos[curLine].m_MinY))
                        : (index == 0 ? bounds.max.x : Math.Max(bounds.max.x, m_LineInfos[curLine].m_MinY));
                }

                // After the first pass, the first out-of-view cell found ends the forward walk.
                if (!draggablePanel.panel.IsVisible(cell))
                {
                    PoolEnqueueByCellIndex(cells[index]);
                    cells.Remove(index);
                    if (!isFirstRunning)
                    {
                        break;
                    }
                }
                else
                {
                    // A visible cell that opens a new line ends first-pass mode and tries to drop
                    // the first live line if it has scrolled away; flag then skips the backward
                    // fill.
                    if ((info != null) && (m_CellInfos[index].m_LineIndex != info.m_LineIndex))
                    {
                        isFirstRunning = false;

                        if (RemoveLine(m_MinLineIndex))
                        {
                            m_MinLineIndex++;
                            flag = true;
                        }
                    }
                }

                // Tracks the furthest line reached, never lowering it below its value on entry.
                m_MaxLineIndex = Math.Max(maxLineMinIndex, m_CellInfos[index].m_LineIndex);
                info = m_CellInfos[index];

                index = index + 1;
            }

            // Stops when max lies beyond the cached layout count.
            if (max > m_CellInfos.Count - 1)
                return;
            info = m_CellInfos[max];
            index = max;

            // Brings back any cell between the first live line and the cell the pass resumed from,
            // at its cached position.
            for (; index >= m_LineInfos[m_MinLineIndex].m_MinIndex; index--)
            {
                Transform cell;
                if (cells.ContainsKey(index))
                {
                    cell = cells[index];
                }
                else
                {
                    cell = CreateCell(index);
                }

                if (m_CellInfos.ContainsKey(index))
                {
                    cell.localPosition = m_CellInfos[index].m_Location;
                }
            }

            if (flag)
                return;

            // per keeps m_MinLineIndex as it was on entry, so the first live line never ends up
            // later than where this call began.
            int per = i;
            max = m_LineInfos[m_MinLineIndex].m_MinIndex;
            info = m_CellInfos[max];
            index = max;

            // Walks back from the cell before the first live line until one is out of view,
            // recycling bottom lines pushed away as each visible new line appears. Reaching cell 0
            // makes its line the first live line.
            while ((--index) >= 0)
            {
                Transform cell;
                if (cells.ContainsKey(index))
                {
                    cell = cells[index];
                }
                else
                {
                    cell = CreateCell(index);
                }

                if (m_CellInfos.ContainsKey(index))
                {
                    cell.localPosition = m_CellInfos[index].m_Location;
                }

                if (!draggablePanel.panel.IsVisible(cell))
                {
                    PoolEnqueueByCellIndex(cells[index]);
                    cells.Remove(index);

                    m_MinLineIndex = Math.Min(per, info.m_LineIndex);
                    break;
                }
                else if ((m_CellInfos[index].m_LineIndex != info.m_LineIndex) && (RemoveLine(m_MaxLineIndex)))
                {
                    m_MaxLineIndex--;
                }

                if (index == 0)
                {
                    m_MinLineIndex = m_CellInfos[index].m_LineIndex;
                }

                info = m_CellInfos[index];
            }

            if (startedFirstRunning)
            {
                // Applies only on a fresh layout: dragging is disabled when every cell fits in
                // view at once.
                draggablePanel.disableDragIfFits = cells.Count >= m_ViewCount;
            }
        }

        protected override bool Drag(Vector3 constraint)
        {
            // Every drag relays out the cells, and the result is always true.
            UpdateCells();
            return true;
        }

        /// <summary>
        /// Recycles every live cell but leaves the cells dictionary as it is.
        /// </summary>
        protected override void ResetPoolCells()
        {
            foreach (var cell in cells)
            {
                PoolEnqueueByCellIndex(cell.Value);
            }
        }

        protected override void OnViewClear()
        {
            // Setting m_MaxLineIndex to -1 makes the next UpdateCells lay out from scratch.
            m_ViewCount = 0;
            m_CellInfos.Clear();
            m_LineInfos.Clear();
            m_MaxLineIndex = -1;
            m_MinLineIndex = 0;
        }

        /// <summary>
        /// Makes the next refresh discard all cached layout except cell 0's.
        /// </summary>
        public void DataTypeChanged()
        {
            m_IsDataTypeChanged = true;
        }

        protected override IEnumerator ViewChangeLateUpdate()
        {
            if (updateTimePoint == 0)
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                yield return updateTimePoint;
            }

            if (viewRefresh)
            {
                draggablePanel.DisableSpring();
                if (m_IsDataTypeChanged)
                {
                    CellInfo cellInfo = null;
                    if (m_CellInfos.Count > 0)
                    {
                        cellInfo = m_CellInfos[0];
                        m_CellInfos.Clear();
                        m_CellInfos.Add(0, cellInfo);
                        m_MaxLineIndex = 0;
                        m_MinLineIndex = 0;
                        m_LineInfos.RemoveRange(1, m_LineInfos.Count - 1);
                        m_LineInfos[0].m_MaxIndex = 0;
                        m_LineInfos[0].m_MinY = m_LayoutType == LayoutType.FlowHorizontal
                            ? cellInfo.m_RelativeBounds.min.y
                            : cellInfo.m_RelativeBounds.max.x;
                    }

                    ResetPoolCells();
                    ResetPoolPosition();
                    cells.Clear();


                    m_IsDataTypeChanged = false;
                }
                else if (DataCollection.capacity < m_ViewCount)
                {
                    // On shrinking, this drops layout info and live cells at or beyond the new
                    // capacity, trims lines after the new last cell's line and pulls the live line
                    // range back to it. Growth needs no step here, because UpdateCells extends
                    // from the last line.
                    for (int i = DataCollection.capacity; i < m_ViewCount; i++)
                    {
                        if (m_CellInfos.ContainsKey(i))
                        {
                            if (cells.ContainsKey(i))
                            {
                                PoolEnqueueByCellIndex(cells[i]);
                                cells.Remove(i);
                            }

                            m_CellInfos.Remove(i);
                        }
                    }

                    int index = DataCollection.capacity - 1;
                    if (m_CellInfos.ContainsKey(index))
                    {
                        CellInfo cellInfo = m_CellInfos[index];

                        m_MaxLineIndex = Math.Min(cellInfo.m_LineIndex, m_MaxLineIndex);
                        m_MinLineIndex = Math.Min(cellInfo.m_LineIndex, m_MinLineIndex);
                        m_LineInfos[cellInfo.m_LineIndex].m_MaxIndex = index;

                        if (m_LineInfos.Count > cellInfo.m_LineIndex + 1)
                        {
                            m_LineInfos.RemoveRange(cellInfo.m_LineIndex + 1,
                                m_LineInfos.Count - cellInfo.m_LineIndex - 1);
                        }
                    }
                }

                m_ViewCount = DataCollection.capacity;

                if (m_ViewCount > 0)
                {
                    UpdateCells();
                }
                else
                {
                    ViewClear();
                }
                
                OnViewChange();
                SelectIndex = DataCollection.selectIndex;
                viewRefresh = false;
            }
        }

        protected override void OnRestToTop()
        {
            m_DragLocationPos = draggablePanel.transform.localPosition;
        }

        public void ResetClipParam()
        {
        }
    }
}
