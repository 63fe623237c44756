/*
 * A report dialog that, depending on the ChatParam reportType, either sends checked reason toggles
 * to the game server through ClientChat or posts a typed report to the web API. Create passes the
 * ChatParam as window data, and OnShowWnd reads it to build the title and to show the reason
 * toggles only for the server path. The info, chat and photo paths build the same payload apart
 * from type, and photo also adds the photo index. They post only when the content is not empty.
 * commonReportTips performs the post, reports success or failure, and closes the window either
 * way.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using SimpleJSON;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ReportWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private UITextureEx m_TexBg;
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private GameObject m_BtnCancel;
        [SerializeField] private GameObject m_BtnReport;
        [SerializeField] private UILabel m_LblReportName;
        [SerializeField] private UIInput m_InputContent;
        [SerializeField] private UIToggle[] m_Toggles;
        [SerializeField] private GameObject m_ToggleTitle;
        [SerializeField] private GameObject m_ToggleGrid;

        /// <summary>
        /// Set on every show from the window data; every report path reads the reported role and
        /// the report type from it.
        /// </summary>
        private ChatParam m_ChatParam;

        //  通过int映射具体的类型
        public enum _reportType
        {
            /// <summary>
            /// The same numbers go into the web payload as its literal type field: 1 for info, 2
            /// for chat, 3 for photo.
            /// </summary>
            info = 1,    // 信息
            chat = 2,    // 聊天
            photo = 3,   // 头像
        }

        /// <summary>
        /// hideFlag is passed to ShowUISync next to chatParam, but only chatParam is read back in
        /// OnShowWnd.
        /// </summary>
        public static void Create(ChatParam chatParam, UIFlag hideFlag)
        {
            UIManager.ShowUISync(UIFlag.ui_report, UIFlag.ui_report, UIFlag.none, false, chatParam, hideFlag);
        }

        protected override UIFlag UIFlag => UIFlag.ui_report;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = (go) => { Close(); };
            UIEventListener.Get(m_BtnCancel).onClick = (go) => { Close(); };
            UIEventListener.Get(m_BtnReport).onClick = OnClickReport;
            EventDelegate.Add(m_InputContent.onSubmit, OnSubmit);
            m_InputContent.defaultText = Localization.Get("输入你想举报的内容（最多255字）");
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_ChatParam = (ChatParam)wndData.ExData;
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);

            // A custom title is used as a localisation key and a format string, with the reported
            // role name filling {0}.
            if (string.IsNullOrEmpty(m_ChatParam.extraTitle))
            {
                m_LblReportName.text = string.Format(Localization.Get("[FEFEFE]您正在举报[-][FF0000]{0}[-]"), m_ChatParam.roleName);
            }
            else
            {
                m_LblReportName.text = string.Format(Localization.Get(m_ChatParam.extraTitle), m_ChatParam.roleName);
            }


            // The reason toggles belong only to the server path, which runs when reportType is
            // none; the web paths hide them.
            if (m_ChatParam.reportType == ReportType.none)
            {
                m_ToggleTitle.SetActive(true);
                m_ToggleGrid.SetActive(true);
            }
            else
            {
                m_ToggleTitle.SetActive(false);
                m_ToggleGrid.SetActive(false);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickReport(GameObject go)
        {

            // Report types other than the four listed do nothing on click.
            switch (m_ChatParam.reportType)
            {
                case ReportType.ChatReport:  //聊天
                    ChatReport();
                    break;

                case ReportType.InfoReport:  //信息
                    InfoReport();
                    break;

                case ReportType.PhotoReport:  //头像
                    PhotoReport();
                    break;

                case ReportType.none:
                    Server_ChatReport();
                    break;
            }


        }

        //  走服务端举报
        private void Server_ChatReport()
        {
            // Each checked toggle adds its array index as a byte; for example, with toggles 0 and
            // 2 checked the list is [0, 2].
            List<byte> reasonList = new List<byte>();
            int num = m_Toggles.Length;
            for (byte i = 0; i < num; i++)
            {
                if (m_Toggles[i].value)
                {
                    reasonList.Add(i);
                }
            }
            // The typed content is sent as it is, with no empty check on this path, and the window
            // stays open.
            CSingleton<ClientChat>.Singleton.UpdateReport(m_ChatParam.roleID, reasonList, m_InputContent.value);
        }

        private void InfoReport()
        {

            //  对信息的举报需要
            Hashtable infoRtData = new Hashtable();
            // Reporter fields come from the signed-in player and the reported fields from
            // m_ChatParam.
            infoRtData.Add("serverid", ClientPlayer.Singleton.RoleInfo.SereverID);                  // 服务器ID
            infoRtData.Add("createroleid", ClientPlayer.Singleton.RoleInfo.RoleID);                  // 创建角色ID
            infoRtData.Add("createrolename", ClientPlayer.Singleton.RoleInfo.RoleName);               // 创建角色名
            infoRtData.Add("reportedroleid", m_ChatParam.roleID);              // 被举报角色ID
            infoRtData.Add("reportedrolename", m_ChatParam.roleName);            // 被举报角色名
            infoRtData.Add("content", m_InputContent.value);                       // 举报内容
            infoRtData.Add("type", 1);                // 1信息 2聊天 3头像



            // The payload is built first but posted only when content is typed; otherwise a prompt
            // appears and the dialog stays open.
            if (!string.IsNullOrEmpty(m_InputContent.value))
            {
                commonReportTips(infoRtData);
            }
            else
            {
                reportNotNull();
                return;
            }
        }

        //  客户端举报
        private void ChatReport()
        {
            //  对聊天的举报需要
            Hashtable msgRtData = new Hashtable();
            msgRtData.Add("serverid", ClientPlayer.Singleton.RoleInfo.SereverID);                  // 服务器ID
            msgRtData.Add("createroleid", ClientPlayer.Singleton.RoleInfo.RoleID);                  // 创建角色ID
            msgRtData.Add("createrolename", ClientPlayer.Singleton.RoleInfo.RoleName);               // 创建角色名
            msgRtData.Add("reportedroleid", m_ChatParam.roleID);              // 被举报角色ID
            msgRtData.Add("reportedrolename", m_ChatParam.roleName);            // 被举报角色名
            msgRtData.Add("content", m_InputContent.value);                       // 举报内容
            msgRtData.Add("type", 2);                // 1信息 2聊天 3头像



            if (!string.IsNullOrEmpty(m_InputContent.value))
            {
                commonReportTips(msgRtData);
            }
            else
            {
                reportNotNull();
                return;
            }

        }

        //  客户端举报
        private void PhotoReport()
        {
            //  对头像的举报需要
            Hashtable photoRtData = new Hashtable();
            photoRtData.Add("serverid", ClientPlayer.Singleton.RoleInfo.SereverID);                  // 服务器ID
            photoRtData.Add("createroleid", ClientPlayer.Singleton.RoleInfo.RoleID);                  // 创建角色ID
            photoRtData.Add("createrolename", ClientPlayer.Singleton.RoleInfo.RoleName);               // 创建角色名
            photoRtData.Add("reportedroleid", m_ChatParam.roleID);              // 被举报角色ID
            photoRtData.Add("reportedrolename", m_ChatParam.roleName);            // 被举报角色名
            photoRtData.Add("content", m_InputContent.value);                       // 举报内容
            // Only photo reports send which photo of the reported role is meant.
            photoRtData.Add("index", m_ChatParam.photoIndex);                       // 头像序号
            photoRtData.Add("type", 3);                // 1信息 2聊天 3头像


            if (!string.IsNullOrEmpty(m_InputContent.value))
            {
                commonReportTips(photoRtData);
            }
            else
            {
                reportNotNull();
                return;
            }
        }

        //  举报提示框
        private void commonReportTips(Hashtable ht)
        {
            // The wait indicator covers the post and is cleared first thing in the response
            // callback.
            UIMessageMgr.ShowMsgWait(true);
            WebServer.instance.Post("api", "v1/tipoff", ht, (result) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                var json = JSON.Parse(result.text);
                // The response must be JSON with a code field; the string "0" counts as success
                // and any other value shows the retry message.
                string reCode = json["code"].Value.ToString();
                if (reCode == "0")
                {
                    string str = Localization.Get("举报成功");
                    UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", str);
                }
                else
                {
                    string str = Localization.Get("举报失败，请重试");
                    UIMessageMgr.ShowMessageBoxOnlyOK(str);
                }
                // The window closes after both success and failure, so a failed report has to be
                // entered again from the start.
                Close();
            }, false);
        }

        private void reportNotNull()
        {
            string str = Localization.Get("举报内容不能为空");
            UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", str);
        }

        private void OnSubmit()
        {
            // Trims the submitted text to the field's characterLimit through
            // CommonFunc.GetStringByLength.
            m_InputContent.value = CommonFunc.GetStringByLength(m_InputContent.value, m_InputContent.characterLimit);
        }
    }
}
