using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Base of every UIManager window. The window's prefab carries it; UIManager loads the prefab
    /// for a show, reuses the instance while it is shown and destroys it once hidden.
    /// Order of the hooks:
    ///   created:  Awake -> SetWndFlag (sets m_UIID) -> InitWndOnAwake
    ///   shown:    RegisterMessage -> OnShowWnd(wndData) -> OnReadShow (once ReadyShow is true)
    ///   first frame after creation: Start -> InitWndOnStart
    ///   hidden:   RemoveMessage -> OnHideWnd, then the object is deactivated and destroyed
    /// </summary>
    public class UIWndBase : MonoBehaviour
    {
        /// <summary>
        /// The window's own flag, set by SetWndFlag.
        /// </summary>
        protected UIFlag m_UIID = UIFlag.none;

        /// <summary>
        /// The window that opened this one (UIWndData.PreUIID of the last show).
        /// </summary>
        protected UIFlag m_PreUIID = UIFlag.none;

        private GameObject m_CachedGameObject;
        private Transform m_CachedTransform;
        private bool m_IsShow;

        public UIFlag UIID
        {
            get { return m_UIID; }
        }

        public UIFlag PreUIID
        {
            get { return m_PreUIID; }
        }

        public GameObject CachedGameObject
        {
            get
            {
                if (m_CachedGameObject == null)
                    m_CachedGameObject = gameObject;
                return m_CachedGameObject;
            }
        }

        public Transform CachedTransform
        {
            get
            {
                if (m_CachedTransform == null)
                    m_CachedTransform = transform;
                return m_CachedTransform;
            }
        }

        /// <summary>
        /// True between a show and the next hide.
        /// </summary>
        public bool IsShow
        {
            get { return m_IsShow; }
        }

        /// <summary>
        /// False while the window is still getting ready after a show (assets loading, a reply
        /// pending); the window sets it back, and OnReadShow runs then. UIManager.ShowUIAsync ends
        /// only once it is true.
        /// </summary>
        public bool ReadyShow
        {
            get { return m_ReadyShow; }
            set
            {
                bool ready = value && !m_ReadyShow;
                m_ReadyShow = value;
                if (ready && m_IsShow && !m_InShow)
                    OnReadShow();
            }
        }
        private bool m_ReadyShow = true;
        private bool m_InShow;

        protected virtual void Awake()
        {
            SetWndFlag();
            InitWndOnAwake();
        }

        protected virtual void Start()
        {
            InitWndOnStart();
        }

        protected virtual void SetWndFlag()
        {
        }

        public virtual void InitWndOnAwake()
        {
        }

        public virtual void InitWndOnStart()
        {
        }

        public virtual void RegisterMessage()
        {
        }

        public virtual void RemoveMessage()
        {
        }

        public virtual void OnShowWnd(UIWndData wndData)
        {
        }

        /// <summary>
        /// Runs after OnShowWnd, once the window is shown and ready (ReadyShow).
        /// </summary>
        public virtual void OnReadShow()
        {
        }

        public virtual void OnHideWnd()
        {
        }

        /// <summary>
        /// Shows or hides the window's object without a hide/show round (messages stay
        /// registered).
        /// </summary>
        public virtual void SetActiveByRoot(bool state)
        {
            CachedGameObject.SetActive(state);
        }

        /// <summary>
        /// Opens again the window that opened this one, if any.
        /// </summary>
        public virtual void ShowPreUI()
        {
            if (m_PreUIID != UIFlag.none)
                UIManager.ShowUISync(m_PreUIID, null);
        }

        /// <summary>
        /// Called by UIManager.ResetDataByShowUI on each shown window, e.g. on a restart.
        /// </summary>
        public virtual void ResetUIData()
        {
        }

        /// <summary>
        /// Closes this window through UIManager: it is destroyed, and the next show creates it anew.
        /// </summary>
        public void Close()
        {
            UIManager.DestroyWnd(m_UIID);
        }

        /// <summary>
        /// Shows or hides the window's jump buttons (the UI_Back_Btn_Node under it), e.g. while a
        /// dressing panel covers the window.
        /// </summary>
        public void SetJumpUIShow(bool show)
        {
            foreach (var node in GetComponentsInChildren<UI_Back_Btn_Node>(true))
            {
                node.gameObject.SetActive(show);
            }
        }

        internal void DoShow(UIWndData wndData)
        {
            m_PreUIID = wndData != null ? wndData.PreUIID : UIFlag.none;
            bool wasShowing = m_IsShow;
            m_IsShow = true;
            if (!CachedGameObject.activeSelf)
                CachedGameObject.SetActive(true);
            if (!wasShowing)
                RegisterMessage();
            m_InShow = true;
            OnShowWnd(wndData);
            m_InShow = false;
            if (ReadyShow)
                OnReadShow();
        }

        internal void DoHide()
        {
            if (!m_IsShow)
                return;
            m_IsShow = false;
            RemoveMessage();
            OnHideWnd();
            if (this != null && CachedGameObject != null)
                CachedGameObject.SetActive(false);
        }
    }
}
