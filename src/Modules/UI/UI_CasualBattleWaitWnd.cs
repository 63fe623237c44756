/*
 * Shows a waiting screen while a casual PVP match is being sought, with a count of elapsed seconds
 * and a cancel button for the team leader. OnShowWnd loads the background, resets the seconds
 * counter and decides whether the cancel button is visible. Update then adds unscaled frame time
 * and rewrites the label about once a second. A cancel click sends a request through the
 * ClientCasualBattle singleton. Its reply, or a match-success message, comes back through
 * listeners that RegisterMessage adds and RemoveMessage removes, and it hides or closes this
 * window.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    /// ui_casual_battle_wait
    public class UI_CasualBattleWaitWnd : UIWndBase
    {
        /// 背景图片TextureBg
        [SerializeField] UITexture m_TextureBg = null;
        /// 取消按钮
        [SerializeField] GameObject m_BtnCancel = null;
        /// 倒计时文字LblCountDown
        [SerializeField] UILabel m_LblCountDown = null;
        /// 本地背景纹理
        MainImageAssetItem m_BgAsset;
        /// 倒计时间计时
        float m_LeftInterval = 0;
        /// <summary>
        /// Total seconds shown on the label, while m_LeftInterval only limits label refreshes to
        /// about one per second.
        /// </summary>
        float m_StartTime = 0f;
        /// 倒计时数据统计
        string m_ContentFormat;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle_wait;
        }

        #region 函数
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            /// 取消按钮
            UIEventListener.Get(m_BtnCancel).onClick = OnClickCancel;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_PVP_CancelMatchRes>.AddListener(ClientCasualBattle.str_CallCancelMatchRes, CallCancelMatchRes);
            Messenger.AddListener(ClientCasualBattle.str_CallMatchSucRes, CallMatchSucRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_PVP_CancelMatchRes>.RemoveListener(ClientCasualBattle.str_CallCancelMatchRes, CallCancelMatchRes);
            Messenger.RemoveListener(ClientCasualBattle.str_CallMatchSucRes, CallMatchSucRes);
        }

        #endregion

        #region 窗口接口
        /// 显示时被调用
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // 背景资源
            m_BgAsset = new MainImageAssetItem("CasualBattle/", "bg_wait");
            // The texture is assigned in the callback once loading finishes, and OnHideWnd
            // destroys the asset.
            m_BgAsset.Load(() => 
            {
                m_TextureBg.mainTexture = m_BgAsset.TexObject;
            });

            m_StartTime = 0;
            m_ContentFormat = Localization.Get("等待中：{0}秒");
            // Shows 0 at once so the label is filled before the first one-second refresh.
            m_LblCountDown.text = string.Format(m_ContentFormat, 0);

            // Only the team leader sees the cancel button.
            m_BtnCancel.SetActive(CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.selfIsLeader);
        }

        void Update()
        {
            // Unscaled time keeps counting if Time.timeScale changes. Example: after frames of
            // 0.4s each, m_LeftInterval reaches 1.2 on the third frame, and the label shows
            // (int)1.2 = 1. The interval then resets to 0 and drops the 0.2 remainder.
            m_LeftInterval += Time.unscaledDeltaTime;
            m_StartTime += Time.unscaledDeltaTime;
            if (m_LeftInterval >= 1)
            {
                m_LeftInterval = 0;
                m_LblCountDown.text = string.Format(m_ContentFormat, (int)m_StartTime);
            }
        }

        /// 关闭时被调用
        public override void OnHideWnd()
        {
            /// 卸载资源
            if (null != m_BgAsset)
            {
                m_BgAsset.Destroy();
                // Clearing the reference keeps a later hide from destroying the same asset twice.
                m_BgAsset = null;
            }

            base.OnHideWnd();
        }
        #endregion

        #region 界面事件
        /// 取消匹配
        void OnClickCancel(GameObject go)
        {
            CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPCancelMatch();
        }
        #endregion

        #region GameMsg响应
        // 匹配结果
        void CallMatchSucRes()
        {
            // A match was found, so the waiting screen closes.
            this.Close();
        }
        /// 取消匹配结果
        void CallCancelMatchRes(GameMsg_S2C_PVP_CancelMatchRes msg)
        {
            // Code 0 means the cancel succeeded. Any other code is passed as a tip id to the
            // message manager.
            if (msg.m_nMsgCode == 0)
            {
                UIManager.HideUIWnd(UIID);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }

        }
        #endregion
    }
}
