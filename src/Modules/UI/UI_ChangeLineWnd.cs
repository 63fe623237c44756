/*
 * Shows a window listing server lines and lets the player switch to one. On show it requests line
 * info, and when that arrives Reset fills one widget per line: it reuses existing widgets and
 * clones the template for the rest. Clicking a widget makes it the only selected one. Confirm
 * reads that widget's line and asks the login client to switch. On success the wait indicator
 * stays up until an "OnCreateRoleSuc" message arrives, then the window closes; on each failure
 * result the indicator is hidden and a message is shown.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ChangeLineWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        UILabel m_labelTitle;
        [SerializeField]
        GameObject m_btnClose;
        [SerializeField]
        BackAndForthWindow m_anim;
        [SerializeField]
        GameObject m_btnConfirm;
        [SerializeField]
        UIGrid m_grid;
        [SerializeField]
        UI_ChangeLineWidget m_template;

        /// <summary>
        /// Widgets are created on demand in Reset and kept for later shows; Reset updates only the
        /// first ServerLines.Length entries.
        /// </summary>
        List<UI_ChangeLineWidget> m_widgets = new List<UI_ChangeLineWidget>();

        public static void Create() {
            // Opens the window synchronously; line data is fetched in OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_change_line);
        }

        #region UI_BaseWnd method
        protected override UIFlag UIFlag
        {
            get { return Modules.UI.UIFlag.ui_change_line; }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Handlers are assigned with =, replacing any earlier onClick on these buttons.
            UIEventListener.Get(this.m_btnClose).onClick = this.OnClickClose;
            UIEventListener.Get(this.m_btnConfirm).onClick= this.OnClickConfirm;
        }
        #endregion

        void OnClickConfirm(GameObject go) {
            UI_ChangeLineWidget w = null;
            // Takes the first selected widget; OnClickWidet keeps at most one selected.
            for(int i = 0; i< this.m_widgets.Count; i++) {
                var widget = m_widgets[i];
                if(widget.Selected) {
                    w = widget;
                    break;
                }
            }
            // With no selection, confirm does nothing and shows no message.
            if (!w) {
                return;
            }
            int m_iToLine = w.Info.m_nLine;
            // Choosing the line the player is already on shows a message and sends no switch
            // request.
            if (m_iToLine == ClientLogin.Singleton.CurrentLine) {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("已在此线路中"));
                return;
            }
            // The wait indicator stays on until a failure branch below or OnCreateRoleSuccess
            // hides it.
            UIMessageMgr.ShowMsgWait(true, "");
            ClientLogin.Singleton.SwitchLine(m_iToLine, (SwitchLineResult r) =>
            {
                switch (r) { 
                    case SwitchLineResult.ServerFull:
                        UIMessageMgr.ShowMsgWait(false, "");
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("切线失败，服务器已满"));
                        break;
                    case SwitchLineResult.ServerNotExists:
                        UIMessageMgr.ShowMsgWait(false, "");
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("切线失败，服务器不存在"));
                        break;
                    case SwitchLineResult.ServerNotMatchInstaller:
                        UIMessageMgr.ShowMsgWait(false, "");
                        UIMessageMgr.ShowMessageTips(Localization.Get("未知错误，切线失败"));
                        break;
                    case SwitchLineResult.Success:
					    // The listener is added before the broadcast, so a synchronous
					    // "OnCreateRoleSuc" raised by a handler of "SwitchLineSuccess" still
					    // reaches OnCreateRoleSuccess.
					    Messenger.AddListener("OnCreateRoleSuc", OnCreateRoleSuccess);
                        Messenger.Broadcast("SwitchLineSuccess");
                        break;
                    default:
                        UIMessageMgr.ShowMsgWait(false, "");
                        UIMessageMgr.ShowMessageTips(Localization.Get("未知错误，切线失败"));
                        break;

                }
            });
        }

        void OnCreateRoleSuccess() {
            UIMessageMgr.ShowMsgWait(false, "");
            this.CloseAfterAnim();
            UIMessageMgr.ShowMessageTips(Localization.Get("切线成功！"));
			// Removing the listener here means later role-creation broadcasts do not reach this
			// window; each successful switch adds it once.
			Messenger.RemoveListener("OnCreateRoleSuc", OnCreateRoleSuccess);
            //切线成功之后继续检查询问
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientMaster>.Singleton.CheckMasterInfo != null)
            {
                // CheckMasterInfo is a delegate-typed member; the null check above skips the call
                // when nothing is assigned.
                JallaRa.Network.Utility.CSingleton<ClientData.ClientMaster>.Singleton.CheckMasterInfo();
            }
        }

        #region btnlisteners
        void OnClickClose(GameObject go) {
            CloseAfterAnim();
        }
        /// <summary>
        /// Close is attached as the hide callback, so the window closes when the hide animation
        /// reports completion.
        /// </summary>
        void CloseAfterAnim() {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }
        #endregion

        #region 生命周期&自定义函数
        public override void OnShowWnd(Modules.UI.UIWndData wndData)
        {
            // Shrinks the animated root to 10% before the base show runs.
            m_anim.transform.localScale = new Vector3(0.1f, 0.1f, 1);
            base.OnShowWnd(wndData);

            UIMessageMgr.ShowMsgWait(true, "");
            // Reset runs as the callback once line info has arrived.
            ClientLogin.Singleton.GetServerLinesInfo(Reset);
        }

        void Reset() {
            UIMessageMgr.ShowMsgWait(false, "");
            for(int i = 0; i < ClientLogin.Singleton.ServerLines.Length; i ++) {
                UI_ChangeLineWidget w;
                if(i < m_widgets.Count) {
                    w = m_widgets[i];
                } else {
                    w = m_template.Instantiate<UI_ChangeLineWidget>(this.m_grid.transform);
                    m_widgets.Add(w);
                    w.OnClick = OnClickWidet;
                }
                CGameServerInfo gameServer = ClientLogin.Singleton.ServerLines[i];
                bool isCurLine = gameServer.m_nLine == ClientLogin.Singleton.CurrentLine;    
                w.Show = true;
                w.Init(gameServer, isCurLine);
            }
            this.m_grid.Reposition();
            this.m_labelTitle.text = Localization.Get("频道选择");
        }

        void OnClickWidet(UI_ChangeLineWidget obj) {
            for(int i = 0; i < this.m_widgets.Count; i++) {
                UI_ChangeLineWidget w = this.m_widgets[i];
                // Selects the clicked widget and deselects all the others.
                w.Selected = w == obj;
            }
        }
        #endregion
    }
}
