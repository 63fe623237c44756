/*
 * Lets a dance group member write a group mail with a title and body, pick which member titles
 * receive it, and send it to the server. OnShowWnd subscribes to the send-result message and
 * builds one toggle button per title from ClientDanceRegiment. ClickOkBtn checks the inputs,
 * collects the TitleId of every selected button into the outgoing message, and shows a wait
 * indicator. SendMsgDanceGroupSendMailRes always clears that indicator and closes the window only
 * on success. OnHideWnd removes the listener, so responses that arrive while the window is hidden
 * are ignored.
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
    public sealed class UI_DGGroupMail : UIWndBase
    {
        [SerializeField] private GameObject closeBtn;
        [SerializeField] private GameObject cancelBtn;
        [SerializeField] private GameObject okBtn;
        [SerializeField] private UIInput   input;

        [SerializeField] private MailBtnCtrl mailBtnCtrlPrefab;
        [SerializeField] private UIGrid      grid;

        [SerializeField] private UILabel lblInputMailContent;
        [SerializeField] private UIInput inputTitle;
        [SerializeField] private UILabel lblInputMailTitle;

        /// <summary>
        /// Base lengths for the input limits. OnShowWnd multiplies them for most languages and
        /// leaves the UIInput limits untouched for en and id.
        /// </summary>
        private int maxTitleLenght = 15;
        private int maxContentLenght = 50;

        /// <summary>
        /// Holds the buttons built in ShowAllTitle. ClickOkBtn reads their selection state in the
        /// order they were added.
        /// </summary>
        private List<MailBtnCtrl> MailBtnCtrlList = new List<MailBtnCtrl>();

        private List<RedefineDanceGroupTitle> titleList = new List<RedefineDanceGroupTitle>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_regiment_group_mail;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick  = ClickCloseBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;
            UIEventListener.Get(okBtn).onClick     = ClickOkBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            Messenger<GameMsg_S2C_DanceGroup_SendMailRes>.RemoveListener(
                 "SendMsgDanceGroupSendMailRes", SendMsgDanceGroupSendMailRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // This listener is paired with the RemoveListener in OnHideWnd. Both must use the same
            // key string and delegate, or responses would still reach a hidden window.
            Messenger<GameMsg_S2C_DanceGroup_SendMailRes>.AddListener(
                 "SendMsgDanceGroupSendMailRes", SendMsgDanceGroupSendMailRes);

            lblInputMailContent.text = Localization.Get("Chat_InputSendContent");

            //标题
            lblInputMailTitle.text = Localization.Get("请输入标题内容 . . .");

            // For languages other than en and id the title allows 15*2 = 30 characters and the
            // body 50*3 = 150.
            if (LanguageSetting.CurrentLanguage != Language.en && LanguageSetting.CurrentLanguage != Language.id)
            {
                //设置文本长度
                inputTitle.characterLimit = maxTitleLenght*2;
                input.characterLimit      = maxContentLenght*3;
            }
            
            ShowAllTitle();
        }

        /// <summary>
        /// Replaces titleList with the current list from ClientDanceRegiment. It then adds a
        /// MailBtnCtrl under the grid for every entry whose isLastItem flag is false.
        /// </summary>
        private void ShowAllTitle()
        {
           titleList = CSingleton<ClientDanceRegiment>.Singleton.GetTitleList();

            for(int i = 0,count = titleList.Count; i < count; i++)
            {
                if (!titleList[i].isLastItem)
                {
                    MailBtnCtrl mailBtnCtrl =
                        NGUITools.AddChild(grid.gameObject, mailBtnCtrlPrefab.CachedGameObject)
                                 .GetComponent<MailBtnCtrl>();
                     mailBtnCtrl.InitInfo(titleList[i]);

                    MailBtnCtrlList.Add(mailBtnCtrl);
                }
            }
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void ClickCancelBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// The title is checked before the body, so when both are empty only the title tip appears.
        /// The send goes out only when both are non-empty.
        /// </summary>
        private void ClickOkBtn(GameObject go)
        {
            string inputTitleValue = inputTitle.value;
            if (string.IsNullOrEmpty(inputTitleValue))
            {
                UIMessageMgr.ShowMessageTipsById("请输入邮件标题!");
                return;
            }

            string content = input.value;
            if (string.IsNullOrEmpty(content))
            {
                UIMessageMgr.ShowMessageTipsById(
                    "DanceGroup_InputMailContent");
                return;
            }

            GameMsg_C2S_DanceGroup_SendMail msgSend = new GameMsg_C2S_DanceGroup_SendMail();
            msgSend.m_strMailContent = content;
            msgSend.m_strMailTitle = inputTitleValue;
            
            // An empty selection is still sent. The list then reaches SendMsgDanceGroupSendMail
            // with no title IDs.
            for (int i = 0,count = MailBtnCtrlList.Count; i <count; i++)
            {
                if (MailBtnCtrlList[i].IsSelect)
                {
                     msgSend.m_listTitleID.Add(MailBtnCtrlList[i].TitleId);
                }
            }

            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupSendMail(msgSend);

            // The wait indicator stays up until SendMsgDanceGroupSendMailRes runs.
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// A code of 0 means success and closes the window. Any other code is turned into a string
        /// and used as the tip id. A null message shows no tip but still hides the wait indicator.
        /// </summary>
        private void SendMsgDanceGroupSendMailRes(GameMsg_S2C_DanceGroup_SendMailRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    UIMessageMgr.ShowMessageTipsById(
                        "DanceGroup_MailSendSuc");
                    Close();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }
    }
}
