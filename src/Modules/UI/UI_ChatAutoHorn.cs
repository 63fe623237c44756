/*
 * Window for setting up an automatic horn message. The player types content, picks a horn type
 * from a popup, enters a send count, and confirms to start automatic speech in the chat client.
 * m_SelectHornNum indexes the localized names in m_HornNames and is also cast to HornType to find
 * the horn item and its stock, which UpdateHornType refreshes. Symbol and sticker pickers
 * broadcast text tokens, and the registered listeners append them to the content. Confirming runs
 * a chain of checks, then either offers to buy the missing horns or asks for a final confirmation
 * before starting.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    // 自动喇叭界面
    public class UI_ChatAutoHorn : UIWndBase
    {
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private GameObject m_BtnVoice;
        [SerializeField] private GameObject m_BtnSymbol;
        [SerializeField] private GameObject m_BtnOK;
        [SerializeField] private GameObject m_BtnCancel;

        [SerializeField] private GameObject m_BtnChooseHorn;
        [SerializeField] private UIInput    m_InputContent;
        [SerializeField] private UIInput    m_InputSendCount;
        [SerializeField] private UILabel    m_LabelLeftCount;
        [SerializeField] private UILabel    m_LabelHorn;
        [SerializeField] private UI_AutoHorn_Popups m_HornPopups;
        [SerializeField] private UILabel m_LblInputSendContent;

        /// <summary>
        /// The same index picks the name here and the HornType in UpdateHornType, so list order
        /// pairs names with horn types.
        /// </summary>
        public List<string> m_HornNames = new List<string>();
        private int         m_SelectHornNum;
        private uint        m_LeftHornCount;
        private uint        m_SelectHornID;
        private uint        m_SendNum;
        /// <summary>
        /// Preview length of the content in the confirmation box; longer text is cut to this many
        /// characters plus an ellipsis.
        /// </summary>
        private int         m_MaxTipsLength = 10;

        #region Base Fuction

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_chat_auto_horn;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_InputContent.characterLimit = Config_t_system_config.Singleton.ChatCharLimit;

            UIEventListener.Get(m_BtnClose).onClick        = OnClickBtnClose;
            UIEventListener.Get(m_BtnSymbol).onClick       = OnClickBtnSymbol;
            UIEventListener.Get(m_BtnChooseHorn).onClick   = OnClickBtnChooseHorn;
            UIEventListener.Get(m_BtnVoice).onPress        = OnPressBtnVoice;
            UIEventListener.Get(m_BtnOK).onClick           = OnClickBtnOK;
            UIEventListener.Get(m_BtnCancel).onClick       = OnClickBtnCancel;
            EventDelegate.Set(m_InputSendCount.onChange, OnChangeBySendCount);

            m_HornNames.Add(Localization.Get("Chat_SmallHorn"));
            m_HornNames.Add(Localization.Get("Chat_BigHorn"));
            m_HornNames.Add(Localization.Get("Chat_GroupHorn"));
            // The fourth name is added only if master info exists when the window awakes.
            if (CSingleton<ClientMaster>.Singleton.MasterInfo != null)
            {
                m_HornNames.Add(Localization.Get("师门招募喇叭"));
            }
            m_HornPopups.InitOnAwake(this);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<string>.AddListener("AddSymbolName",  OnAddSymbol);
            Messenger<string>.AddListener("AddStickerName", OnAddSticker);
            Messenger<string>.AddListener("Str_RefreshAutoHornVoiceMsg", RefreshInputContent);
            // Str_RefreshAutoHornCount re-runs UpdateHornType so the shown stock follows inventory
            // changes while the window is open.
            Messenger.AddListener("Str_RefreshAutoHornCount", UpdateHornType);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<string>.RemoveListener("AddSymbolName",  OnAddSymbol);
            Messenger<string>.RemoveListener("AddStickerName", OnAddSticker);
            Messenger<string>.RemoveListener("Str_RefreshAutoHornVoiceMsg", RefreshInputContent);
            Messenger.RemoveListener("Str_RefreshAutoHornCount", UpdateHornType);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // A non-empty string in ExData pre-fills the content for resending; otherwise a paused
            // automatic speech is restored with its content and horn type.
            string repeatMsg = wndData.ExData as string;
            
            if (!string.IsNullOrEmpty(repeatMsg))
            {
                m_InputContent.value = repeatMsg;

            }
            else
            {
                //正常打开
                m_LblInputSendContent.text = Localization.Get("Chat_InputSendContent");
                if (CSingleton<ClientChat>.Singleton.CurrentState == AutoSpeechState.Pause)
                {
                    m_InputContent.value = CSingleton<ClientChat>.Singleton.AutoSpeechContent;
                    m_SelectHornNum      = (byte) CSingleton<ClientChat>.Singleton.CurrentHornType;
                }
                
            }
            // Refresh runs on every show so the horn label and remaining count reflect the current
            // inventory.
            UpdateHornType();
            m_HornPopups.HideUI();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Resets the send count so the next opening starts at one.
            m_InputSendCount.value = "1";
        }

        #endregion

        // 界面刷新
        void UpdateHornType()
        {
            // Indexes m_HornNames directly, so m_SelectHornNum must stay within its count.
            m_LabelHorn.text  = string.Format("[b]{0}[-]", m_HornNames[m_SelectHornNum]);
            m_SelectHornID    = ChatCommonDef.GetHornID((HornType)(byte)m_SelectHornNum);
            m_LeftHornCount   = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_SelectHornID);
            m_LabelLeftCount.text = string.Format(Localization.Get("[000000]剩余 [f3a433]{0}[-] 个"), m_LeftHornCount);
        }

        void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        void OnClickBtnSymbol(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_symbol, UIID, false, m_BtnSymbol.transform.position);
        }

        void OnPressBtnVoice(GameObject go, bool isPress)
        {
        }

        void OnClickBtnChooseHorn(GameObject go)
        {
            m_HornPopups.ShowUI(m_SelectHornNum);
        }

        void OnClickBtnOK(GameObject go)
        {
            // A true result from ReportTips stops sending before any other check.
            if (CSingleton<ClientChat>.Singleton.ReportTips(eChatChannel.World, (byte) m_SelectHornNum))
            {
                return;
            }
            string str = m_InputContent.value;
            // Symbols are stripped only to test for empty content and to build the preview; the
            // unstripped input is what gets sent.
            str = NGUIText.StripSymbols(str);
            if (string.IsNullOrEmpty(str))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Custom.36"));
                return;
            }

            if (m_SelectHornNum == (int) HornType.GroupHorn
                && !CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
            {
                UIMessageMgr.ShowMessageTipsById("Chat_JoinInDanceGroup");
                return;
            }

            // A failed parse leaves count at 0, which the next check rejects like any value below
            // one.
            int.TryParse(m_InputSendCount.value, out var count);
            if (count < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("AutoChat_EffectDigit"));
                return;
            }

            m_SendNum = (uint) count;
            // When the request exceeds the horns held, the player is offered a purchase instead of
            // starting.
            if (count > m_LeftHornCount)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("AutoChat_HornNotEnough"), m_HornNames[m_SelectHornNum], count), OnMsgCallbackOK_BuyHorn);
                return;
            }

            // Only the preview is shortened, so a 15-character message is shown as its first 10
            // characters plus ...
            if (str.Length > m_MaxTipsLength)
            {
                str = str.Substring(0, m_MaxTipsLength) + "...";
            }

            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("AutoChat_ConfirmTips"), str, m_SendNum.ToString()), OnMsgCallbackOk_AutoChat);
        }

        void OnMsgCallbackOK_BuyHorn()
        {
            UI_QuickBuyWnd.QuickBuyExData exData = new UI_QuickBuyWnd.QuickBuyExData();
            exData.buyID = m_SelectHornID;
            // Buys the shortfall, capped at 9999; sending 20 with 5 held buys 15, and this dialog
            // is only offered after the count exceeded the stock.
            uint needCount = m_SendNum - m_LeftHornCount;
            exData.buyCount = needCount > 9999 ? 9999 : needCount;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, UIID, exData);
        }

        void OnMsgCallbackOk_AutoChat()
        {
            // Starts with the raw input value and the count stored when OK was clicked, then
            // closes the window.
            CSingleton<ClientChat>.Singleton.StartAutoSpeech(m_InputContent.value, (int) m_SendNum, (HornType) (byte) m_SelectHornNum);
            UIManager.HideUIWnd(UIID);
        }

        void OnClickBtnCancel(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        void OnChangeBySendCount()
        {
        }

        void OnAddSymbol(string symbolName)
        {
            // A token that would push the content past the character limit is dropped whole rather
            // than cut.
            if (m_InputContent.value.Length + symbolName.Length > m_InputContent.characterLimit)
                return;
            m_InputContent.value = m_InputContent.value + symbolName;
        }

        void OnAddSticker(string stickerName)
        {
            if (m_InputContent.value.Length + stickerName.Length > m_InputContent.characterLimit)
                return;
            m_InputContent.value = m_InputContent.value + stickerName;
        }

        public void SetSendChannel(int index)
        {
            // Refreshes only when the selection actually changes.
            if (!m_SelectHornNum.Equals(index))
            {
                m_SelectHornNum = index;
                UpdateHornType();
            }
        }

        private void RefreshInputContent(string content)
        {
            m_InputContent.value = content;
        }
    }
}
