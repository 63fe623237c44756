/*
 * Lists courtyard data-log entries from ClientCourtyard in a UIExtendDataView; clicking an entry
 * opens the player board for that entry's role. OnShowWnd binds the view to ClientCourtyard's log
 * collection and a resource index callback, then asks ClientCourtyard for the log data. Role-info
 * messages write visitor names into that same collection. While the other-player info panel is
 * open, the window's root is hidden, and it is shown again when that panel exits.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 数据统计日志界面
    /// </summary>
    public class UI_CourtyardDataLogWnd : UIWndBase
    {
        #region 成员变量
        [UnityEngine.Serialization.FormerlySerializedAs("m_DataView")]
        [SerializeField]
        private UIExtendDataView m_DataView;        // 数据显示
        [UnityEngine.Serialization.FormerlySerializedAs("m_TexBg")]
        [SerializeField]
        private UITextureEx m_TexBg;                // 背景图
        [UnityEngine.Serialization.FormerlySerializedAs("m_BtnClose")]
        [SerializeField]
        private GameObject m_BtnClose;              // 关闭按钮
        #endregion

        /// <summary>
        /// 创建窗口
        /// </summary>
        public static void CrateWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_data_log, UIFlag.none, false);
        }

        /// <summary>
        /// 设置窗口标记
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_data_log;
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // The view reports both the cell index and the data index; ItemClick uses the data
            // index to find the log entry.
            m_DataView.ItemClicked = ItemClick;

            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherInfo);
            Common.Messenger.Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Common.Messenger.Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
        }

        /// <summary>
        /// 卸载事件
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
            Common.Messenger.Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Common.Messenger.Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
        }

        /// <summary>
        /// 退出个人信息面板
        /// </summary>
        private void OnExitPlayerInfoHandle()
        {
            // Restores the root that OnEnterPlayerInfoHandle hid, so this window reappears once
            // the player info panel is gone.
            SetActiveByRoot(true);
        }

        /// <summary>
        /// 进入个人信息皮部那
        /// </summary>
        private void OnEnterPlayerInfoHandle()
        {
            SetActiveByRoot(false);
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="wndData"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);

            // The view is bound to the same collection object that GetOtherInfo updates, so name
            // updates reach the shown rows.
            m_DataView.DataCollection = CSingleton<ClientCourtyard>.Singleton.GetDataLogDataColl();
            // Maps each data index to a resource index through ClientCourtyard.
            m_DataView.OnResourceHandler = (int index) => { return CSingleton<ClientCourtyard>.Singleton.GetResouceIndex(index); };

            CSingleton<ClientCourtyard>.Singleton.GetLogData(null);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// 获取玩家信息
        /// </summary>
        private void GetOtherInfo(OtherPlayerInfo info)
        {
            // Fills in the visitor name for every log entry of that role ID once the role info
            // arrives.
            CSingleton<ClientCourtyard>.Singleton.GetDataLogDataColl().UpdateVisitorName(info.RoleID, info.Name);
        }

        /// <summary>
        /// 单格点击事件
        /// </summary>
        /// <param name="cellIndex"></param>
        /// <param name="dataIndex"></param>
        /// <param name="message"></param>
        private void ItemClick(int cellIndex, int dataIndex, string message)
        {
            // dataIndex, not cellIndex, is used for the lookup, because the index of a visible
            // cell does not identify the log entry. The board is opened with this window's flag.
            UI_Chat_PlayerBoardWnd.CreateUI(CSingleton<ClientCourtyard>.Singleton.GetDataLogInfo(dataIndex).RoleId, UIFlag.ui_courtyard_data_log, null);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="go"></param>
        private void OnClickClose(GameObject go)
        {
            Close();
        }
    }
}
