using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Opens and closes the game's windows. A window is the prefab "ui/&lt;package&gt;/&lt;ui&gt;"
    /// (NGUIAssetItem), added under the NGUI root; its UIWndBase component names the window by
    /// its flag. A shown window is reused by the next show; a hidden one is destroyed, and the
    /// next show makes it anew (windows load on waking what they release on hiding).
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Background texture name of the common panel, under "CommonTex/".
        /// </summary>
        public const string Str_PanelBG = "panel_bg_new";

        private static UIManager s_Instance;

        /// <summary>
        /// Every loaded window by flag.
        /// </summary>
        private readonly Dictionary<UIFlag, UIWndBase> m_AllUIWnd = new Dictionary<UIFlag, UIWndBase>();

        /// <summary>
        /// The shown windows, in the order they were shown.
        /// </summary>
        private readonly List<UIFlag> m_ShowUIIDs = new List<UIFlag>();

        /// <summary>
        /// Windows whose prefab is being loaded.
        /// </summary>
        private readonly HashSet<UIFlag> m_Loading = new HashSet<UIFlag>();

        private readonly List<GameObject> m_MsgUI = new List<GameObject>();

        /// <summary>
        /// Platform prefab shared by the rank windows; they load and drop it themselves.
        /// </summary>
        public GameObject PrefabBillboardRankPlatformTop;

        private GameObject m_BackBtnNode;
        private UI_MsgWaitClothWnd m_MsgWaitClothWnd;

        public static UIManager SingleUIMgr
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("UIManager");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<UIManager>();
                }
                return s_Instance;
            }
        }

        public Dictionary<UIFlag, UIWndBase> AllUIWnd
        {
            get { return m_AllUIWnd; }
        }

        /// <summary>
        /// A copy of the shown windows' flags, in show order.
        /// </summary>
        public List<UIFlag> CurShowUIIDs
        {
            get { return new List<UIFlag>(m_ShowUIIDs); }
        }

        /// <summary>
        /// The back-button prefab (common/UI_Back_Btn_Node), loaded on first use.
        /// </summary>
        public GameObject BackBtnNode
        {
            get
            {
                if (m_BackBtnNode == null)
                {
                    NGUIAssetItem asset = new NGUIAssetItem(UIFlag.common, "UI_Back_Btn_Node");
                    asset.Load();
                    m_BackBtnNode = asset.Prefab as GameObject;
                }
                return m_BackBtnNode;
            }
        }

        /// <summary>
        /// The wait-for-clothes indicator; LoadMsgUI creates it.
        /// </summary>
        public UI_MsgWaitClothWnd MsgWaitClothWnd
        {
            get { return m_MsgWaitClothWnd; }
        }

        private void Awake()
        {
            if (s_Instance == null)
                s_Instance = this;
        }

        private void OnDestroy()
        {
            if (s_Instance == this)
                s_Instance = null;
        }

        #region Show

        /// <summary>
        /// Shows the window ui whose prefab is in package ui (ui/&lt;ui&gt;/&lt;ui&gt;).
        /// </summary>
        public static void ShowUISync(UIFlag uiFlag, object data = null)
        {
            SingleUIMgr.Show(uiFlag, uiFlag, new UIWndData(UIFlag.none, false, data), UIFlag.none);
        }

        /// <summary>
        /// Shows ui (package ui) opened from preFlag, then hides hideFlag.
        /// </summary>
        public static void ShowUISync(UIFlag uiFlag, UIFlag preFlag, object wndData, UIFlag hideFlag = UIFlag.none)
        {
            SingleUIMgr.Show(uiFlag, uiFlag, new UIWndData(preFlag, false, wndData), hideFlag);
        }

        public static void ShowUISync(UIFlag uiFlag, UIFlag preFlag, bool bReturn, object exData = null, UIFlag hideFlag = UIFlag.none)
        {
            SingleUIMgr.Show(uiFlag, uiFlag, new UIWndData(preFlag, bReturn, exData), hideFlag);
        }

        /// <summary>
        /// Shows the window ui of package packageFlag (prefab ui/&lt;packageFlag&gt;/&lt;uiFlag&gt;),
        /// opened from preFlag, with exData as its UIWndData.ExData; then hides hideFlag.
        /// </summary>
        public static void ShowUISync(UIFlag packageFlag, UIFlag uiFlag, UIFlag preFlag = UIFlag.none, bool bReturn = false, object exData = null, UIFlag hideFlag = UIFlag.none)
        {
            SingleUIMgr.Show(packageFlag, uiFlag, new UIWndData(preFlag, bReturn, exData), hideFlag);
        }

        /// <summary>
        /// As ShowUISync, as a coroutine: the window is shown after one frame, and the coroutine
        /// ends once the window is ReadyShow.
        /// </summary>
        public static IEnumerator ShowUIAsync(UIFlag uiFlag, object data = null, UIFlag hideFlag = UIFlag.none)
        {
            return ShowUIAsync(uiFlag, uiFlag, UIFlag.none, false, data, hideFlag);
        }

        public static IEnumerator ShowUIAsync(UIFlag packageFlag, UIFlag uiFlag, UIFlag preFlag = UIFlag.none, bool bReturn = false, object exData = null, UIFlag hideFlag = UIFlag.none)
        {
            UIManager mgr = SingleUIMgr;
            mgr.m_Loading.Add(uiFlag);
            yield return null;
            mgr.m_Loading.Remove(uiFlag);
            mgr.Show(packageFlag, uiFlag, new UIWndData(preFlag, bReturn, exData), hideFlag);
            UIWndBase wnd = GetUIWnd(uiFlag);
            while (wnd != null && wnd.IsShow && !wnd.ReadyShow)
                yield return null;
        }

        private void Show(UIFlag packageFlag, UIFlag uiFlag, UIWndData wndData, UIFlag hideFlag)
        {
            // (package, none) names the package's own window.
            if (uiFlag == UIFlag.none)
                uiFlag = packageFlag;
            // Nothing to show (a window closed with no previous window to return to): only the hide.
            if (uiFlag == UIFlag.none)
            {
                if (hideFlag != UIFlag.none)
                    Hide(hideFlag);
                return;
            }
            UIWndBase wnd = GetOrLoad(packageFlag, uiFlag);
            if (wnd != null)
            {
                m_ShowUIIDs.Remove(uiFlag);
                m_ShowUIIDs.Add(uiFlag);
                wnd.DoShow(wndData);
            }
            if (hideFlag != UIFlag.none && hideFlag != uiFlag)
                Hide(hideFlag);
        }

        private UIWndBase GetOrLoad(UIFlag packageFlag, UIFlag uiFlag)
        {
            UIWndBase wnd;
            if (m_AllUIWnd.TryGetValue(uiFlag, out wnd))
            {
                if (wnd != null)
                    return wnd;
                m_AllUIWnd.Remove(uiFlag);
            }

            m_Loading.Add(uiFlag);
            try
            {
                NGUIAssetItem asset = new NGUIAssetItem(packageFlag, uiFlag);
                asset.Load();
                if (asset.Prefab == null)
                {
                    Debug.LogError("UIManager: no prefab " + asset.FullPath);
                    return null;
                }
                GameObject go = asset.AddToUIRoot();
                UIWndBase[] wnds = go.GetComponents<UIWndBase>();
                wnd = wnds != null && wnds.Length > 0 ? wnds[0] : null;
                if (wnd == null)
                {
                    Debug.LogError("UIManager: prefab " + asset.FullPath + " has no window component");
                    Destroy(go);
                    return null;
                }
                m_AllUIWnd[uiFlag] = wnd;
                return wnd;
            }
            finally
            {
                m_Loading.Remove(uiFlag);
            }
        }

        #endregion

        #region Hide

        /// <summary>
        /// Hides each window that is shown, and destroys it.
        /// </summary>
        public static void HideUIWnd(params UIFlag[] uiFlags)
        {
            if (uiFlags == null)
                return;
            UIManager mgr = SingleUIMgr;
            foreach (UIFlag flag in uiFlags)
                mgr.Hide(flag);
        }

        private void Hide(UIFlag uiFlag)
        {
            if (!m_ShowUIIDs.Remove(uiFlag))
                return;
            UIWndBase wnd;
            if (m_AllUIWnd.TryGetValue(uiFlag, out wnd) && wnd != null)
            {
                wnd.DoHide();
                m_AllUIWnd.Remove(uiFlag);
                Destroy(wnd.gameObject);
            }
        }

        /// <summary>
        /// Hides the window if shown, then destroys it.
        /// </summary>
        public static void DestroyWnd(UIFlag uiFlag)
        {
            UIManager mgr = SingleUIMgr;
            mgr.Hide(uiFlag);
            UIWndBase wnd;
            if (mgr.m_AllUIWnd.TryGetValue(uiFlag, out wnd))
            {
                mgr.m_AllUIWnd.Remove(uiFlag);
                if (wnd != null)
                    Destroy(wnd.gameObject);
            }
        }

        /// <summary>
        /// Hides every shown window, the last shown first (a window may restore the one below it
        /// as it hides), then destroys every window (the message UI stays).
        /// </summary>
        public static void CleanAllWnd()
        {
            UIManager mgr = SingleUIMgr;
            List<UIFlag> shown = mgr.CurShowUIIDs;
            for (int i = shown.Count - 1; i >= 0; i--)
                mgr.Hide(shown[i]);
            foreach (UIFlag flag in new List<UIFlag>(mgr.m_AllUIWnd.Keys))
                DestroyWnd(flag);
            mgr.m_ShowUIIDs.Clear();
        }

        /// <summary>
        /// Destroys the windows that Lua scripts opened. Lua windows are not UIManager windows
        /// here, so there is none to destroy.
        /// </summary>
        public void CleanLuaWnd()
        {
        }

        /// <summary>
        /// Shows ui from the world window and hides every other shown window but the world ones.
        /// </summary>
        public void PopupWndAndHideWndsOnlyWorldWnd(UIFlag uiFlag)
        {
            foreach (UIFlag flag in CurShowUIIDs)
            {
                if (!IsWorldWnd(flag))
                    Hide(flag);
            }
            ShowUISync(uiFlag, UIFlag.ui_world, null);
        }

        private static bool IsWorldWnd(UIFlag flag)
        {
            return flag == UIFlag.ui_world || flag == UIFlag.ui_world_up_button || flag == UIFlag.ui_world_chat_ctrl;
        }

        /// <summary>
        /// Hides every shown window and shows the world window.
        /// </summary>
        public static void GoToWorldWnd()
        {
            UIManager mgr = SingleUIMgr;
            foreach (UIFlag flag in mgr.CurShowUIIDs)
            {
                if (flag != UIFlag.ui_world)
                    mgr.Hide(flag);
            }
            ShowUISync(UIFlag.ui_world, null);
        }

        #endregion

        #region Query

        /// <summary>
        /// The loaded window, or null.
        /// </summary>
        public static UIWndBase GetUIWnd(UIFlag uiFlag)
        {
            UIWndBase wnd;
            if (SingleUIMgr.m_AllUIWnd.TryGetValue(uiFlag, out wnd) && wnd != null)
                return wnd;
            return null;
        }

        public static bool IsUIShowing(UIFlag uiFlag)
        {
            UIManager mgr = SingleUIMgr;
            if (!mgr.m_ShowUIIDs.Contains(uiFlag))
                return false;
            if (GetUIWnd(uiFlag) != null)
                return true;
            // The window was destroyed without a hide.
            mgr.m_ShowUIIDs.Remove(uiFlag);
            return false;
        }

        /// <summary>
        /// True while the window's prefab is loading.
        /// </summary>
        public static bool IsUICaching(UIFlag uiFlag)
        {
            return SingleUIMgr.m_Loading.Contains(uiFlag);
        }

        /// <summary>
        /// A copy of the shown windows' flags.
        /// </summary>
        public static List<UIFlag> GetAllShowingUI()
        {
            return SingleUIMgr.CurShowUIIDs;
        }

        /// <summary>
        /// Calls ResetUIData on every shown window.
        /// </summary>
        public static void ResetDataByShowUI()
        {
            UIManager mgr = SingleUIMgr;
            foreach (UIFlag flag in mgr.CurShowUIIDs)
            {
                UIWndBase wnd = GetUIWnd(flag);
                if (wnd != null)
                    wnd.ResetUIData();
            }
        }

        #endregion

        /// <summary>
        /// Creates the message UI (message box, accept box, tips, wait mask, loading, wait-for-clothes) under
        /// the NGUI root from the "common" package; those listen for UIMessageMgr's messages for
        /// the whole run.
        /// </summary>
        public static void LoadMsgUI()
        {
            UIManager mgr = SingleUIMgr;
            if (mgr.m_MsgUI.Count > 0)
                return;
            string[] names = { "UI_MessageBoxWnd", "UI_MessageBoxAcceptWnd", "UI_Message_TipsWnd", "UI_MsgWaitWnd", "UI_LoadingWnd", "UI_MsgWaitClothWnd" };
            foreach (string name in names)
            {
                NGUIAssetItem asset = new NGUIAssetItem(UIFlag.common, name);
                asset.Load();
                if (asset.Prefab == null)
                {
                    Debug.LogError("UIManager: no prefab " + asset.FullPath);
                    continue;
                }
                GameObject go = asset.AddToUIRoot();
                mgr.m_MsgUI.Add(go);
                if (name == "UI_MsgWaitClothWnd")
                    mgr.m_MsgWaitClothWnd = go.GetComponent<UI_MsgWaitClothWnd>();
            }
        }
    }
}
