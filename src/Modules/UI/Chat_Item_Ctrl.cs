/*
 * Lays out one row of a chat list. SetData picks one of three cell views based on the sender: own
 * message, another player's message, or a system message. It fills that view and keeps its text
 * height, which GetContentHeight reports back to the list. Before filling, SetData calls HideUI,
 * which hides all three cells and this row's object; only the chosen cell is then initialized and
 * the row reactivated. If the chat window is not open or the data is null, the row is left as it
 * was.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class Chat_Item_Ctrl : DFSItemCtrl
    {
        [SerializeField]
        UI_Cell_ChatInfo selfChatInfo;

        [SerializeField]
        UI_Cell_ChatInfo otherChatInfo;

        [SerializeField]
        UI_Cell_ChatInfo systemChatInfo;

        [SerializeField]
        public int dataIndex = 0;

        [SerializeField]
        bool isVisable = false;

        /// <summary>
        /// Extra row height added to the label height when a bubble is shown; for example, a label
        /// 60 high gives a row widget 160 high.
        /// </summary>
        const int CELL_CHAT_OFFSET = 100;
        float contentHeight = 0;

        private void Update()
        {
            // Copies the widget's visibility into a serialized field every frame, so it shows in
            // the Inspector; nothing else in this class reads it.
            isVisable = widget.isVisible;
        }

        #region Api
        public override void SetData(ChatInfo data, int index)
        {
            // The index is recorded even when the window or data is missing and the rest is
            // skipped.
            dataIndex = index;

            UI_ChatWnd chatWnd = UIManager.GetUIWnd(Modules.UI.UIFlag.ui_chat) as UI_ChatWnd;
            if (null != chatWnd && data != null)
            {
                HideUI(true);

                base.SetData(data, index);

                ChatInfo chatInfo = data;
                if (chatInfo.IsSenderSelf)
                {
                    selfChatInfo.Init(chatInfo, chatWnd);
                    contentHeight = selfChatInfo.LabelContentHeight;

                    // The row widget is resized only for bubbles; otherwise it keeps whatever
                    // height it already had.
                    if(chatInfo.isShowBubble)
                        this.GetComponent<UIWidget>().height = (int)contentHeight + CELL_CHAT_OFFSET;
                }
                else
                {
                    //chatInfo中的gmSenderRoleId为0或chatInfo的Channel为系统消息时均显示为系统消息
                    if (chatInfo.Channel == eChatChannel.System || chatInfo.Channel == eChatChannel.Admin || chatInfo.SenderRoleID == 0)
                    {
                        // System cells never resize the row widget; only contentHeight changes.
                        systemChatInfo.Init(chatInfo, chatWnd);
                        contentHeight = systemChatInfo.LabelContentHeight;
                    }
                    else
                    {
                        otherChatInfo.Init(chatInfo, chatWnd);
                        contentHeight = otherChatInfo.LabelContentHeight;

                        if (chatInfo.isShowBubble)
                            this.GetComponent<UIWidget>().height = (int)contentHeight + CELL_CHAT_OFFSET;
                    }
                }

                // The row is reactivated last because HideUI above deactivated it.
                this.cachedGameObject.SetActive(true);
            }
        }

        #endregion

        public void HideUI(bool isHideObj = true)
        {
            selfChatInfo.HideUI();
            otherChatInfo.HideUI();
            systemChatInfo.HideUI();

            // With false, the three cell objects are switched back on after their HideUI calls;
            // the row itself is deactivated either way.
            if (!isHideObj)
            {
                selfChatInfo.cachedGameObject.SetActive(true);
                otherChatInfo.cachedGameObject.SetActive(true);
                systemChatInfo.cachedGameObject.SetActive(true);
            }

            this.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Height from the last filled SetData, or 0 before any; it excludes CELL_CHAT_OFFSET.
        /// </summary>
        public override float GetContentHeight()
        {
            return contentHeight;
        }
    }
}
