/*
 * Lets the player choose single or double casual battle, and asks the server to create a team of
 * that type. OnShowWnd sets the three textures and clears ClientCasualBattle data so no earlier
 * team is reused. A button click sends the create-team request. The reply arrives through the
 * listener registered in RegisterMessage. On success it opens the role selection window, and on
 * failure it shows a tip for the error code.
 */
using UnityEngine;
using JallaRa;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// ui_casual_battle
    public class UI_CasualBattleWnd : UIWndBase
    {
        /// 背景图片TextureBg
        [SerializeField] UITextureEx m_TextureBg = null;
        /// 单人按钮BtnSingle
        [SerializeField] UITextureEx m_BtnSingle = null;
        /// 双人按钮BtnDouble
        [SerializeField] UITextureEx m_BtnDouble = null;
        /// 关闭按钮
        [SerializeField] GameObject m_BtnClose = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle;
        }


        /// <summary>
        /// Opens this window synchronously. preID and hideID are passed on to UIManager and default
        /// to none.
        /// </summary>
        public static void CreateView(UIFlag preID = UIFlag.none, UIFlag hideID = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_casual_battle, preID, false, null, hideID);
        }


        #region 函数
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            /// 按钮点击
            UIEventListener.Get(m_BtnSingle.gameObject).onClick = ClickSingle;
            UIEventListener.Get(m_BtnDouble.gameObject).onClick = ClickDouble;
            UIEventListener.Get(m_BtnClose).onClick = ClickClose;
            // Keeps the top-left anchor inside the screen's left safe area.
            SafeArea.AddComponent(base.transform.Find("Panel10/Anchor_TL"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // The reply to SendMsgPVPCreateTeam is only handled while this listener is registered,
            // and RemoveMessage unregisters it.
            Messenger<GameMsg_S2C_PVP_CreateTeamRes>.AddListener(ClientCasualBattle.str_CallCreateTeamRes, CallCreateTeamRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_PVP_CreateTeamRes>.RemoveListener(ClientCasualBattle.str_CallCreateTeamRes, CallCreateTeamRes);
        }
        #endregion

        #region 窗口接口
        /// 显示时被调用
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_TextureBg.SetMainTexture("CasualBattle/", "bg_select_role", true, false, false);
            m_BtnSingle.SetMainTexture("CasualBattle/", "btn_single", true, false, false);
            m_BtnDouble.SetMainTexture("CasualBattle/", "btn_double", true, false, false);

            /// 清除数据
            CSingleton<ClientCasualBattle>.Singleton.ClearData();
        }

        /// 关闭时被调用
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        #endregion

        #region 界面事件
        /// 关闭
        void ClickClose(GameObject go)
        {
            // Closing also hides the idol combination and growth guide windows along with this
            // one.
            UIManager.HideUIWnd(m_UIID);
            UIManager.HideUIWnd(UIFlag.ui_idol_combination);
            UIManager.HideUIWnd(UIFlag.ui_guide_growth);
        }
        /// 单人匹配
        void ClickSingle(GameObject go)
        {
            CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPCreateTeam(EPVPType.EPVPType_Single);
        }
        /// 点击双人匹配
        void ClickDouble(GameObject go)
        {
            CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPCreateTeam(EPVPType.EPVPType_Double);
        }
        #endregion

        #region GameMsg响应
        /// 服务器返回创建队伍结果
        void CallCreateTeamRes(GameMsg_S2C_PVP_CreateTeamRes msg)
        {
            // On success, the role window is opened for the team's PVP type, with this window
            // passed as the previous window and as the window to hide. A non-zero code is shown as
            // a tip id.
            if (msg.m_nMsgCode == 0)
            {
                // 进入选择队伍界面
                UI_CasualBattleRoleWnd.CreateView(CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.pvpTpye, UIFlag.ui_casual_battle, m_UIID);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }

        }
        #endregion
    }
}
