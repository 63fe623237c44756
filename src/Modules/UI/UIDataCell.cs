/*
 * Binds one pooled list cell to a data view. While the cell is enabled it listens to the view's
 * ViewChanged and CellChanged events. When a CellChanged names this cell's transform, it stores
 * the new index and raises IndexChanging, then ELementChanging and ElementChanged, then
 * IndexChanged, each with the record the view returns for that index. Components such as
 * UIDataElement, UIDataSwitch and UIDataEvent subscribe to those delegates to refresh themselves.
 * Press, click and select messages that reach the cell go back to the view with the cell and a
 * message string, unless a UIDataEvent on the same object forwards them itself.
 */
namespace Modules.UI
{
    using System;
    using UnityEngine;

    public class UIDataCell : MonoBehaviour
    {
        /// <summary>
        /// Stays -1 until the first matching CellChanged, so PreviousData returns null before then.
        /// </summary>
        private int cellIndex = -1;
        public Action<object> IndexChanging;
        public Action IndexChanged;
        public Action<object> ELementChanging;
        public Action ElementChanged;
        /// <summary>
        /// AddEventHandler subscribes the value this delegate holds at that moment to the view's
        /// ViewSelected. Handlers added here later reach the view only after the next
        /// AddEventHandler call.
        /// </summary>
        public Action ViewSelected;
        private UIBaseDataView dataView;
        private Transform cachedTransform;
        /// <summary>
        /// True when no UIDataEvent is on the same object. Then this cell forwards its own input
        /// messages; otherwise it leaves them to UIDataEvent, so each press or click is sent once.
        /// </summary>
        private bool dataEvent;

        public UIBaseDataView DataView
        {
            get
            {
                return this.dataView;
            }
            set
            {
                // Moves the subscriptions from the old view to the new one. When the cell is
                // inactive, only the removal happens now, and OnEnable subscribes to the new view
                // later.
                if (this.dataView != value)
                {
                    this.RemoveEventHandler(this.dataView);
                    if (base.isActiveAndEnabled)
                    {
                        this.AddEventHandler(value);
                    }
                    this.dataView = value;
                }
            }
        }

        public Transform CachedTransform
        {
            get
            {
                if (this.cachedTransform == null)
                {
                    this.cachedTransform = base.transform;
                }
                return this.cachedTransform;
            }
        }

        public int CellIndex
        {
            get
            {
                return this.cellIndex;
            }
        }

        private void Awake()
        {
            this.dataEvent = !base.GetComponent<UIDataEvent>();
        }

        /// <summary>
        /// Subscriptions exist only while the component is enabled, so a disabled cell ignores view
        /// events.
        /// </summary>
        private void OnEnable()
        {
            this.AddEventHandler(this.dataView);
        }

        private void OnDisable()
        {
            this.RemoveEventHandler(this.dataView);
        }

        public void AddEventHandler(UIBaseDataView dataView)
        {
            if (dataView != null)
            {
                dataView.ViewChanged += new Action(this.HandleViewChanged);
                dataView.CellChanged += new Action<int, Transform>(this.HandleCellChanged);
                if (this.ViewSelected != null)
                {
                    dataView.ViewSelected += this.ViewSelected;
                }
            }
        }

        public void RemoveEventHandler()
        {
            this.RemoveEventHandler(this.dataView);
        }

        public void RemoveEventHandler(UIBaseDataView dataView)
        {
            if (dataView != null)
            {
                dataView.ViewChanged -= new Action(this.HandleViewChanged);
                dataView.CellChanged -= new Action<int, Transform>(this.HandleCellChanged);
                if (this.ViewSelected != null)
                {
                    dataView.ViewSelected -= this.ViewSelected;
                }
            }
        }

        /// <summary>
        /// Refreshes elements on any view change, but only while this cell's transform is still in
        /// the view's cellCollection; otherwise the cell keeps its last values.
        /// </summary>
        private void HandleViewChanged()
        {
            if (this.IsValidData())
            {
                this.ElementHasChange();
            }
        }

        /// <summary>
        /// CellChanged goes to every subscribed cell, and only the cell whose transform was given
        /// the index reacts. The order runs IndexChanging with the new record first, then the
        /// element handlers, then IndexChanged, which UIDataEvent uses after the elements are
        /// refreshed.
        /// </summary>
        private void HandleCellChanged(int cellIndex, Transform cellTransform)
        {
            if (this.CachedTransform == cellTransform)
            {
                this.cellIndex = cellIndex;
                this.IndexBeginChange();
                this.ElementHasChange();
                this.IndexHasChange();
            }
        }

        private void IndexBeginChange()
        {
            if (this.IndexChanging != null)
            {
                // Handlers get nothing when the view returns null for the index.
                object viewDataAt = this.dataView.GetViewDataAt(this.cellIndex);
                if (viewDataAt != null)
                {
                    this.IndexChanging(viewDataAt);
                }
            }
        }

        private void ElementHasChange()
        {
            if (this.ELementChanging != null)
            {
                object viewDataAt = this.dataView.GetViewDataAt(this.cellIndex);
                if (viewDataAt != null)
                {
                    this.ELementChanging(viewDataAt);
                }
            }
            if (this.ElementChanged != null)
            {
                this.ElementChanged();
            }
        }

        private void IndexHasChange()
        {
            if (this.IndexChanged != null)
            {
                this.IndexChanged();
            }
        }

        /// <summary>
        /// Returns the record of the row above, or null for index 0 and for an unassigned cell
        /// (-1). UIDataElement uses it to group equal values.
        /// </summary>
        public object PreviousData()
        {
            if (this.cellIndex >= 1)
            {
                return this.dataView.GetViewDataAt(this.cellIndex - 1);
            }
            return null;
        }

        public bool IsValidData()
        {
            return this.dataView.cellCollection.Contains(this.CachedTransform);
        }

        private void OnPress(bool pressed)
        {
            if (base.enabled && this.dataEvent)
            {
                // Sends an empty message because the cell itself carries none; UIDataEvent
                // supplies one.
                this.OnItemPress(pressed, string.Empty);
            }
        }

        private void OnClick()
        {
            if (base.enabled && this.dataEvent)
            {
                this.OnItemClick(string.Empty);
            }
        }

        private void OnSelect(bool isSelected)
        {
            if (base.enabled && this.dataEvent)
            {
                this.OnItemSelect(isSelected, string.Empty);
            }
        }

        /// <summary>
        /// Only the press-down reaches the view; the release is dropped.
        /// </summary>
        public void OnItemPress(bool pressed, string message)
        {
            if (pressed)
            {
                this.dataView.OnItemTouch(this, message);
            }
        }

        public void OnItemClick(string message)
        {
            this.dataView.OnItemClick(this, message);
        }

        /// <summary>
        /// Only selection, not deselection, is reported to the view.
        /// </summary>
        public void OnItemSelect(bool isSelected, string message)
        {
            if (isSelected)
            {
                this.dataView.OnItemSelect(this, message);
            }
        }
    }
}
