/*
 * Runs the courtyard decoration filter popup. OnShowWnd reads a FurnitureFilter bit set and a
 * FurnitureSort value from the window data and sets the toggles to match. Later toggle changes
 * update those fields and broadcast them through Messenger, while the search button broadcasts the
 * input text. The handlers count down the toggles OnShowWnd switched on and stay silent until that
 * count is used up, so the values the caller passed in are not sent straight back. A background
 * click or drag and the close button all hide the window.
 */
using ClientData;
using UnityEngine;
using Room;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_CourtyardDecorationFilterWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private GameObject m_BtnBg;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private UITextureEx m_TxtEx;
        [SerializeField]
        private UIToggle m_BtnFilter;
        [SerializeField]
        private UIToggle m_BtnSort;
        [SerializeField]
        private UILabel m_LblFilter;
        [SerializeField]
        private UILabel m_LblSort;
        [SerializeField]
        private GameObject m_ObjFilter;
        [SerializeField]
        private GameObject m_ObjSort;
        [SerializeField]
        private UIInput m_InputSearch;
        [SerializeField]
        private GameObject m_BtnSearch;
        [SerializeField]
        private UIToggle m_BtnCanUse;
        [SerializeField]
        private UIToggle m_BtnCanBuy;
        [SerializeField]
        private UIToggle m_BtnUnLock;
        [SerializeField]
        private UIToggle m_BtnCanNotBuy;
        [SerializeField]
        private UIToggle m_BtnMagnificenceDown;
        [SerializeField]
        private UIToggle m_BtnMagnificenceUp;
        [SerializeField]
        private UIToggle m_BtnMagnificenceDefault;

        /// <summary>
        /// True while filter toggles may still be reporting the values OnShowWnd set; while true,
        /// filter changes are not broadcast.
        /// </summary>
        private bool m_IsInitFilter = true;
        /// <summary>
        /// Cleared by the first sort handler that sees its toggle on; sort changes are only
        /// broadcast after that.
        /// </summary>
        private bool m_IsInitSort = true;

        private FurnitureFilter m_FilterState;
        private FurnitureSort m_SortState;
        /// <summary>
        /// Number of filter toggles OnShowWnd switched on whose on-callbacks have not yet been
        /// absorbed.
        /// </summary>
        private int m_InitCount;

        protected override UIFlag UIFlag { get { return UIFlag.ui_courtyard_decoration_filter; } }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnBg).onClick =
                delegate (GameObject go) { UIManager.HideUIWnd(UIFlag); };

            UIEventListener.Get(m_BtnClose).onClick =
                delegate (GameObject go) { UIManager.HideUIWnd(UIFlag); };

            // Dragging on the background closes the window the same way a click does.
            UIEventListener.Get(m_BtnBg).onDrag = 
                delegate (GameObject go, Vector2 vec) { UIManager.HideUIWnd(UIFlag); };

            EventDelegate.Set(m_BtnFilter.onChange, this.OnToggleFilter);
            EventDelegate.Set(m_BtnSort.onChange, OnToggleSort);

            UIEventListener.Get(m_BtnSearch).onClick = this.OnClickSearch;

            EventDelegate.Set(m_BtnCanUse.onChange, this.OnToggleCanUse);
            EventDelegate.Set(m_BtnCanBuy.onChange, this.OnToggleCanBuy);
            EventDelegate.Set(m_BtnUnLock.onChange, this.OnToggleUnlock);
            EventDelegate.Set(m_BtnCanNotBuy.onChange, this.OnToggleCanNotBuy);

            EventDelegate.Set(m_BtnMagnificenceDown.onChange, this.OnToggleMagnificenceDown);
            EventDelegate.Set(m_BtnMagnificenceUp.onChange, this.OnToggleMagnificenceUp);
            EventDelegate.Set(m_BtnMagnificenceDefault.onChange, this.OnToggleMagnificenceDefault);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_TxtEx.SetMainTexture("Courtyard", "bg_filter");
            // ExData must be an object array with a FurnitureFilter at index 0 and a FurnitureSort
            // at index 1; any other shape makes these casts throw.
            object[] obj = (object[])wndData.ExData;

            m_FilterState = (FurnitureFilter)obj[0];
            m_SortState = (FurnitureSort)obj[1];

            // Each flag present switches its toggle on and adds one to m_InitCount, so
            // CanBuy|Unlock leaves a count of 2.
            m_BtnCanBuy.value = (m_FilterState & FurnitureFilter.CanBuy) != 0;
            if (m_BtnCanBuy.value)
            {
                m_InitCount++;
            }
            m_BtnCanNotBuy.value = (m_FilterState & FurnitureFilter.CanNotBuy) != 0;
            if (m_BtnCanNotBuy.value)
            {
                m_InitCount++;
            }
            m_BtnCanUse.value = (m_FilterState & FurnitureFilter.CanUse) != 0;
            if (m_BtnCanUse.value)
            {
                m_InitCount++;
            }
            m_BtnUnLock.value = (m_FilterState & FurnitureFilter.Unlock) != 0;
            if (m_BtnUnLock.value)
            {
                m_InitCount++;
            }
            // With no flag set there are no initial callbacks to absorb, so the first user change
            // is broadcast at once.
            if (m_InitCount <= 0)
            {
                m_IsInitFilter = false;
            }

            // At most one sort toggle is switched on, the one matching m_SortState.
            m_BtnMagnificenceDefault.value = m_SortState == FurnitureSort.Default;
            m_BtnMagnificenceUp.value = m_SortState == FurnitureSort.Up;
            m_BtnMagnificenceDown.value = m_SortState == FurnitureSort.Down;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Tab handlers react only when their toggle turns on, and each one shows its own page and
        /// hides the other through ShowFilter.
        /// </summary>
        private void OnToggleFilter()
        {
            if(m_BtnFilter.value)
            {
                ShowFilter(true);
            }
        }

        private void OnToggleSort()
        {
            if(m_BtnSort.value)
            {
                ShowFilter(false);
            }
        }

        /// <summary>
        /// The active tab's label gets the highlight outline colour and the pages swap visibility,
        /// so only one is shown.
        /// </summary>
        private void ShowFilter(bool isFilter)
        {
            m_LblFilter.effectColor = isFilter ? new Color32(0xf3, 0xa7, 0x3f, 0xff) : new Color32(0xff, 0xff, 0xff, 0xff);
            m_LblFilter.color = isFilter ? new Color32(0xff, 0xff, 0xff, 0xff) : new Color32(103, 125, 212, 0xff);
            m_LblSort.effectColor = !isFilter ? new Color32(0xf3, 0xa7, 0x3f, 0xff) : new Color32(0xff, 0xff, 0xff, 0xff);
            m_LblSort.color = isFilter ? new Color32(103, 125, 212, 0xff) : new Color32(0xff, 0xff, 0xff, 0xff);

            m_ObjFilter.SetActive(isFilter);
            m_ObjSort.SetActive(!isFilter);
        }

        /// <summary>
        /// Sends the raw input text, which may be empty, to whatever listens for the search
        /// message; this window does no searching itself.
        /// </summary>
        private void OnClickSearch(GameObject go)
        {
            string searchKey = m_InputSearch.value;
            Messenger<string>.Broadcast("str_OnFilterSearchClick", searchKey);
        }

        private void OnToggleCanUse()
        {
            OnToggleClick(m_BtnCanUse.value, FurnitureFilter.CanUse);
        }

        private void OnToggleCanBuy()
        {
            OnToggleClick(m_BtnCanBuy.value, FurnitureFilter.CanBuy);
        }

        private void OnToggleUnlock()
        {
            OnToggleClick(m_BtnUnLock.value, FurnitureFilter.Unlock);
        }

        private void OnToggleCanNotBuy()
        {
            OnToggleClick(m_BtnCanNotBuy.value, FurnitureFilter.CanNotBuy);
        }

        /// <summary>
        /// Example: after initialisation, with state CanBuy, turning Unlock on yields CanBuy|Unlock
        /// and broadcasts it, and turning CanBuy off clears that bit. During initialisation nothing
        /// is broadcast. Each on-callback decrements m_InitCount, and the one that brings it to
        /// zero clears m_IsInitFilter so the next change is live. Off-callbacks in that phase are
        /// neither broadcast nor counted.
        /// </summary>
        private void OnToggleClick(bool value,FurnitureFilter filter)
        {
            if (!m_IsInitFilter)
            {
                m_FilterState = value ? (m_FilterState|filter) : (m_FilterState&~filter);
                Messenger<FurnitureFilter>.Broadcast("str_OnFilterToggleClick", m_FilterState);
            }
            if (m_IsInitFilter && value)
            {
                if (--m_InitCount <= 0)
                {
                    m_IsInitFilter = false;
                }
            }
        }

        /// <summary>
        /// Broadcasts only when this toggle turns on, so the off-callback of the previously chosen
        /// option is ignored. Only one sort toggle is switched on in OnShowWnd, so the first
        /// on-callback here just clears m_IsInitSort.
        /// </summary>
        private void OnToggleMagnificenceDown()
        {
            if (m_BtnMagnificenceDown.value)
            {
                if (!m_IsInitSort)
                {
                    m_SortState = FurnitureSort.Down;
                    Messenger<FurnitureSort>.Broadcast("str_OnSortToggleClick", m_SortState);
                }
            }

            if (m_IsInitSort && m_BtnMagnificenceDown.value)
            {
                m_IsInitSort = false;
            }
        }

        /// <summary>
        /// Same pattern as the Down handler, selecting FurnitureSort.Up.
        /// </summary>
        private void OnToggleMagnificenceUp()
        {
            if (m_BtnMagnificenceUp.value)
            {

                if (!m_IsInitSort)
                {
                    m_SortState = FurnitureSort.Up;
                    Messenger<FurnitureSort>.Broadcast("str_OnSortToggleClick", m_SortState);
                }
            }

            if (m_IsInitSort && m_BtnMagnificenceUp.value)
            {
                m_IsInitSort = false;
            }
        }

        /// <summary>
        /// Same pattern as the Down handler, selecting FurnitureSort.Default.
        /// </summary>
        private void OnToggleMagnificenceDefault()
        {
            if (m_BtnMagnificenceDefault.value)
            {

                if (!m_IsInitSort)
                {
                    m_SortState = FurnitureSort.Default;
                    Messenger<FurnitureSort>.Broadcast("str_OnSortToggleClick", m_SortState);
                }
            }

            if (m_IsInitSort && m_BtnMagnificenceDefault.value)
            {
                m_IsInitSort = false;
            }
        }
    }
}
