/*
 * Lays out a vertically scrolling list inside a draggable panel from a pool of cell transforms,
 * building only enough cells to cover the clip region. range.yMin and range.yMax bound the built
 * cell indices, with yMax exclusive, and cells maps each index to its transform. Drag pools cells
 * that scroll out of view on one side and adds cells on the other, asking DataCollection for more
 * data when the built range reaches the end of what is loaded. In reverse mode, building starts at
 * index viewCount and moves toward lower indices, so the loaded records occupy the last dataCount
 * indices, and GetDataIndex shifts indices to match. ViewChangeLateUpdate reconciles cell and data
 * counts after the collection changes.
 */
namespace Modules.UI
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class UIDataView : UIBaseDataView
    {
        /// <summary>
        /// Which part of each cell is aligned to anchor: its left edge, centre or right edge.
        /// </summary>
        [SerializeField]
        private Pivot pivot = Pivot.Center;
        /// <summary>
        /// Overwritten from DataCollection.capacity at initialisation, then grown or shrunk with
        /// the record count in ViewChangeLateUpdate.
        /// </summary>
        [SerializeField]
        private int viewCount;
        [SerializeField]
        private float padding;
        [SerializeField]
        private bool reverse;
        /// <summary>
        /// Records currently loaded in DataCollection. It is refreshed at initialisation, after
        /// each successful fill and on each count change.
        /// </summary>
        private int dataCount;
        /// <summary>
        /// Only yMin and yMax are used, as the built index range [yMin, yMax). xMin and xMax are
        /// set to 0 and 1 and never read here.
        /// </summary>
        private Rect range;
        /// <summary>
        /// Panel-local x coordinate that every cell's pivot point is moved onto.
        /// </summary>
        private float anchor;

        public override Transform Selection
        {
            get
            {
                // Null when nothing is selected, or when the selected index has no built cell, for
                // example after it scrolled out and was pooled.
                if ((this.selectIndex == -1) || !this.cells.ContainsKey(this.selectIndex))
                {
                    return null;
                }
                return this.cells[this.selectIndex];
            }
        }

        public bool Reverse
        {
            get
            {
                return this.reverse;
            }
        }

        public int ViewCount
        {
            get
            {
                return this.viewCount;
            }
        }

        protected override void OnInitView()
        {
            this.OnInitView(!this.reverse);
        }

        private void OnInitView(bool forward)
        {
            // Runs once per initialisation, only after start and activation and with a data
            // collection. A zero capacity leaves inited false, so a later call can try again.
            if (!this.inited && (this.started && this.actived) && (this.DataCollection != null))
            {
                this.dataCount = this.DataCollection.count;
                this.viewCount = this.DataCollection.capacity;
                if (this.viewCount != 0)
                {
                    // finalClipRegion holds centre x, centre y, width and height. For example, a
                    // clip centred at x 0 with width 400 gives an anchor of -200 for Left, 0 for
                    // Center and 200 for Right.
                    float halfWidth = this.draggablePanel.panel.finalClipRegion.z * 0.5f;
                    Pivot pivot = this.pivot;
                    if (pivot != Pivot.Center)
                    {
                        if (pivot == Pivot.Left)
                        {
                            this.anchor = this.draggablePanel.panel.finalClipRegion.x - halfWidth;
                        }
                        else if (pivot == Pivot.Right)
                        {
                            this.anchor = this.draggablePanel.panel.finalClipRegion.x + halfWidth;
                        }
                    }
                    else
                    {
                        this.anchor = this.draggablePanel.panel.finalClipRegion.x;
                    }
                    this.draggablePanel.DisableSpring();
                    // Forward starts with an empty range at index 0 and adds cells below; backward
                    // starts empty at viewCount and adds toward lower indices, above.
                    if (forward)
                    {
                        this.range = new Rect();
                        this.range.xMin = 0f;
                        this.range.yMin = 0f;
                        this.range.xMax = 1f;
                        this.range.yMax = 0f;
                    }
                    else
                    {
                        this.range = new Rect();
                        this.range.xMin = 0f;
                        this.range.yMin = this.viewCount;
                        this.range.xMax = 1f;
                        this.range.yMax = this.viewCount;
                    }
                    this.ResetPoolPosition();
                    float height = 0f;
                    // Adds cells until their heights plus padding cover the clip height or every
                    // index up to viewCount is built. For example, a 300-high clip with 80-high
                    // cells and padding 10 stops after four cells (90, 180, 270, 360). Bounds are
                    // invalidated before each add so the next cell is placed after the previous
                    // one.
                    while ((height < this.draggablePanel.panel.finalClipRegion.w) && (this.cells.Count < this.viewCount))
                    {
                        this.draggablePanel.calculatedBounds = false;
                        Bounds bounds = this.AddVertical(forward);
                        height += bounds.size.y + this.padding;
                    }
                    // Drops the padding after the last cell, clamped so an empty build gives 0.
                    height = Mathf.Max(0f, height - this.padding);
                    // Forward lists, and reverse lists shorter than the clip, align the content
                    // top to the clip top. A reverse list that fills the clip aligns its bottom to
                    // the clip bottom, so the last rows show.
                    if (forward || (height < this.draggablePanel.panel.finalClipRegion.w))
                    {
                        Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, this.cachedTransform);
                        float clipTop = this.draggablePanel.panel.finalClipRegion.y + (this.draggablePanel.panel.finalClipRegion.w * 0.5f);
                        this.draggablePanel.MoveRelative(new Vector3(0f, clipTop - contentBounds.max.y));
                    }
                    else
                    {
                        Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, this.cachedTransform);
                        float clipBottom = this.draggablePanel.panel.finalClipRegion.y - (this.draggablePanel.panel.finalClipRegion.w * 0.5f);
                        this.draggablePanel.MoveRelative(new Vector3(0f, clipBottom - contentBounds.min.y));
                    }
                    this.draggablePanel.calculatedBounds = false;
                    // Drag-if-fits can stay enabled only once every cell is built, since a partial
                    // build may fit the clip while more rows exist. Once cleared here, it is not
                    // set back.
                    if (this.draggablePanel.disableDragIfFits)
                    {
                        this.draggablePanel.disableDragIfFits = this.cells.Count >= this.viewCount;
                    }
                    this.inited = true;
                }
            }
        }

        /// <summary>
        /// Called when the record count changes after initialisation. Any running spring is stopped
        /// and off-screen top cells are pooled first. If the built range now reaches past
        /// viewCount, the view is cleared and rebuilt backward; otherwise cells are appended until
        /// the content covers the clip.
        /// </summary>
        private void ViewHasChange()
        {
            Bounds bounds;
            SpringPanel springPanel = base.GetComponent<SpringPanel>();
            if ((springPanel != null) && springPanel.enabled)
            {
                springPanel.enabled = false;
                this.RemoveTop();
            }
            if (this.range.yMax > this.viewCount)
            {
                this.ViewClear();
                this.OnInitView(false);
            }
            else
            {
                bounds = this.draggablePanel.bounds;
                float size = bounds.size.y;
                while ((size < this.draggablePanel.panel.finalClipRegion.w) && (this.range.yMax < this.viewCount))
                {
                    this.draggablePanel.calculatedBounds = false;
                    bounds = this.AddVertical(true);
                    size += bounds.size.y + this.padding;
                }
                // In reverse mode, the final cell is added when only one is missing. Once the
                // range reaches viewCount, the panel is pulled back within the content bounds, and
                // when the spring finishes, top cells that scrolled out are pooled.
                if (this.reverse)
                {
                    if (this.range.yMax == (this.viewCount - 1f))
                    {
                        bounds = this.AddVertical(true);
                    }
                    if (this.range.yMax == this.viewCount)
                    {
                        this.draggablePanel.RestrictWithinBounds(bounds, false);
                        springPanel = base.GetComponent<SpringPanel>();
                        if ((springPanel != null) && springPanel.enabled)
                        {
                            springPanel.onFinishedOnce = (SpringPanel.OnFinished) Delegate.Combine(springPanel.onFinishedOnce, new SpringPanel.OnFinished(this.RemoveTop));
                        }
                    }
                }
            }
            this.draggablePanel.calculatedBounds = false;
            if (this.draggablePanel.disableDragIfFits)
            {
                this.draggablePanel.disableDragIfFits = this.cells.Count >= this.viewCount;
            }
        }

        /// <summary>
        /// direction 1 means the content must extend past yMax, and -1 before yMin. Each pass pools
        /// invisible cells on the trailing side, adds one cell on the leading side and recomputes
        /// the constraint, repeating while it points the same way. The result is always true.
        /// </summary>
        protected override bool Drag(Vector3 constraint)
        {
            int direction = this.CheckVertical(constraint);
            if (direction != 0)
            {
                bool forward = direction == 1;
                while (true)
                {
                    if (forward)
                    {
                        this.RemoveTop();
                    }
                    else
                    {
                        this.RemoveBottom();
                    }
                    this.AddVertical(forward);
                    constraint = this.CalculateConstrainOffset();
                    if (this.CheckVertical(constraint) != direction)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        private int CheckVertical(Vector3 constraint)
        {
            // Returns 1 to extend past yMax, -1 to extend before yMin and 0 to stop. Offsets with
            // a magnitude of 0.001 or less count as none.
            if (constraint.magnitude > 0.001f)
            {
                if (constraint.y < 0f)
                {
                    // At index viewCount no cell can be added. In forward mode, reaching the last
                    // loaded record asks DataCollection to load more, and the method stops only
                    // when it cannot.
                    if (this.range.yMax == this.viewCount)
                    {
                        return 0;
                    }
                    if (!this.reverse && (this.range.yMax == this.dataCount) && !this.OnDataFill())
                    {
                        return 0;
                    }
                    return 1;
                }
                else if (constraint.y > 0f)
                {
                    if (this.range.yMin == 0f)
                    {
                        // Pulling past the first row reports the overshoot to DropDownAction
                        // instead of adding cells.
                        if (this.DropDownAction != null)
                        {
                            this.DropDownAction(constraint.y);
                        }
                        return 0;
                    }
                    // In reverse mode the first loaded record sits at index viewCount - dataCount,
                    // for example 50 - 30 = 20, and reaching it triggers a fill attempt.
                    if (this.reverse && ((this.range.yMin == (this.viewCount - this.dataCount)) && !this.OnDataFill()))
                    {
                        return 0;
                    }
                    return -1;
                }
            }
            return 0;
        }

        private bool OnDataFill()
        {
            // dataCount changes only when FillData reports success.
            if (this.DataCollection.FillData())
            {
                this.dataCount = this.DataCollection.count;
                return true;
            }
            return false;
        }

        private Vector3 CalculateConstrainOffset()
        {
            // Bounds are invalidated first so that cells just added or removed are measured.
            this.draggablePanel.calculatedBounds = false;
            Bounds bounds = this.draggablePanel.bounds;
            return this.draggablePanel.panel.CalculateConstrainOffset((Vector2) bounds.min, (Vector2) bounds.max);
        }

        /// <summary>
        /// Pools cells from yMin toward yMax until the first visible one, shrinking the range from
        /// the top. If every built cell is invisible, the range ends up empty.
        /// </summary>
        private void RemoveTop()
        {
            bool removed = false;
            for (int i = (int) this.range.yMin; i != this.range.yMax; i++)
            {
                Transform t = this.cells[i];
                if (this.draggablePanel.panel.IsVisible(t))
                {
                    break;
                }
                this.PoolEnqueue(t);
                this.cells.Remove(i);
                this.range.yMin += 1f;
                removed = true;
            }
            if (removed)
            {
                // Pooled cells are repositioned only when something was pooled.
                this.PoolPositionHasChange(this.draggablePanel.panel.finalClipRegion);
            }
        }

        /// <summary>
        /// Same as RemoveTop, but it starts at yMax - 1, moves toward yMin and shrinks yMax.
        /// </summary>
        private void RemoveBottom()
        {
            bool removed = false;
            for (int i = ((int) this.range.yMax) - 1; i != (((int) this.range.yMin) - 1); i--)
            {
                Transform t = this.cells[i];
                if (this.draggablePanel.panel.IsVisible(t))
                {
                    break;
                }
                this.PoolEnqueue(t);
                this.cells.Remove(i);
                this.range.yMax -= 1f;
                removed = true;
            }
            if (removed)
            {
                this.PoolPositionHasChange(this.draggablePanel.panel.finalClipRegion);
            }
        }

        /// <summary>
        /// Grows the range by one index on the chosen side and places a pooled cell there. If that
        /// index already has a cell, the range still grows, nothing is placed, and zero bounds are
        /// returned.
        /// </summary>
        private Bounds AddVertical(bool forward)
        {
            int key = 0;
            if (forward)
            {
                key = (int) this.range.yMax;
                this.range.yMax += 1f;
            }
            else
            {
                this.range.yMin -= 1f;
                key = (int) this.range.yMin;
            }
            if (this.cells.ContainsKey(key))
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            // Content bounds are read before the new cell is positioned, so they describe only the
            // cells already in place.
            Bounds bounds = this.draggablePanel.bounds;
            Transform cellTransform = this.PoolDequeue();
            cellTransform.name = this.GetAssetName() + ":" + key;
            this.cells.Add(key, cellTransform);
            // Bounds are measured after OnCellChange, so they reflect whatever that call changed
            // in the cell.
            this.OnCellChange(key, cellTransform);
            Bounds cellBounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, cellTransform);
            Vector3 offset = Vector3.zero;
            // Moves the cell's centre, left edge or right edge onto anchor. For example, anchor
            // -200 and a cell whose left edge is at -150 give an offset.x of -50 for Left.
            switch (this.pivot)
            {
                case Pivot.Center:
                    offset.x = this.anchor - cellBounds.center.x;
                    break;

                case Pivot.Left:
                    offset.x = this.anchor - cellBounds.min.x;
                    break;

                case Pivot.Right:
                    offset.x = this.anchor - cellBounds.max.x;
                    break;
            }
            if (!this.inited && (this.cells.Count == 0))
            {
                cellTransform.localPosition = offset;
            }
            else
            {
                // Forward places the cell below the content and backward places it above,
                // separated by padding. For example, a content bottom of -300, padding 10 and a
                // cell top of 40 give an offset.y of -350, putting the cell's top at -310.
                offset.y = !forward ? ((bounds.max.y + this.padding) - cellBounds.min.y) : ((bounds.min.y - this.padding) - cellBounds.max.y);
                cellTransform.localPosition += offset;
            }
            // Returns the cell's bounds after the move, which OnInitView and ViewHasChange add up
            // as height.
            return NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, cellTransform);
        }

        /// <summary>
        /// Moves every pooled cell to the y of poolCenter, keeping its x. poolCenter is the centre
        /// of the cell at poolAnchor, and it is recaptured from the first built cell only when
        /// poolAnchor falls outside the built range.
        /// </summary>
        protected override void PoolPositionHasChange(Vector4 panelClipRange)
        {
            if ((this.cells.Count > 0) && (this._pool.Count > 0))
            {
                if ((this.poolAnchor < this.range.yMin) || (this.poolAnchor >= this.range.yMax))
                {
                    Transform firstCell = this.cells[(int) this.range.yMin];
                    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, firstCell);
                    this.poolCenter = bounds.center.y;
                    this.poolAnchor = (int) this.range.yMin;
                }
                foreach (Transform pooledCell in this._pool)
                {
                    pooledCell.localPosition += new Vector3(0f, this.poolCenter - pooledCell.localPosition.y);
                }
            }
        }

        protected override IEnumerator ViewChangeLateUpdate()
        {
            if (this.updateTimePoint == 0)
            {
                yield return null;
            }
            else
            {
                yield return this.updateTimePoint;
            }
            // The refresh runs once per flagged change, and the flag is cleared at the end.
            if (this.viewRefresh)
            {
                int count = this.DataCollection.count;
                // viewCount moves by the same amount as the record count before the layout is
                // extended. For example, 30 records growing to 35 turn a viewCount of 50 into 55.
                if (this.dataCount != count)
                {
                    this.viewCount += count - this.dataCount;
                    this.dataCount = count;
                    this.ViewHasChange();
                }
                this.OnViewChange();
                // Reapplies the collection's selection after the rows are refreshed.
                this.SelectIndex = this.DataCollection.selectIndex;
                this.viewRefresh = false;
            }
        }

        /// <summary>
        /// Reverse lists keep the loaded records at the end, so a cell index maps to count -
        /// viewCount + cellIndex. For example, 30 records, a viewCount of 50 and cell 45 give
        /// record 25.
        /// </summary>
        public override int GetDataIndex(int cellIndex)
        {
            if (!this.reverse)
            {
                return cellIndex;
            }
            return ((this.DataCollection.count - this.viewCount) + cellIndex);
        }

        /// <summary>
        /// Empties the range and zeroes both counts; OnInitView reads the counts from
        /// DataCollection again.
        /// </summary>
        protected override void OnViewClear()
        {
            this.range = new Rect();
            this.dataCount = 0;
            this.viewCount = 0;
        }

        public enum Pivot
        {
            Left,
            Center,
            Right
        }
    }
}
