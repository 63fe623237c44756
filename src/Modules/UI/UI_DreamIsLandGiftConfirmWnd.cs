/*
 * Abstract base for the window that confirms sending a gift to another player. OnShowWnd takes a
 * GiftDataContent from the window data, and Reset fills the icon and labels from either a present
 * config entry or mall goods data, then starts the count at 1. Every count change goes through the
 * Count setter, which clamps to 1..MaxCount (MaxCount comes from the subclass) and echoes the
 * value into the input field. Confirm needs a receiver from ReceiverId and hands off to the
 * subclass's OnConfirm. PresentGift sends the present request and reports the server's error code
 * back through the content's OnPresent callback.
 */
namespace Modules.UI
{
    using ClientData;
    using Common;
    using Common.Messenger;
    using System;
    using UIAnimation;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network.Utility;

    /// <summary>
    /// Subclasses supply MaxCount and OnConfirm, and may override ReceiverId and Count. m_content
    /// must be set by OnShowWnd before any of them is read.
    /// </summary>
    public abstract class UI_DreamIsLandGiftConfirmWnd : UI_VagueBackgroundWnd
    {
        [SerializeField]
        private UITexture m_icon;
        [SerializeField]
        private UILabel m_name;
        [SerializeField]
        private UILabel m_ownCount;
        [SerializeField]
        private UILabel m_type;
        [SerializeField]
        private UILabel m_description;
        [SerializeField]
        private UIInput m_inputCount;
        [SerializeField]
        private GameObject m_btnAddCount;
        [SerializeField]
        private GameObject m_btnReduceCount;
        [SerializeField]
        private GameObject m_btnConfirm;
        [SerializeField]
        private GameObject m_btnCancel;
        protected GiftDataContent m_content;
        /// <summary>
        /// Backing value for Count; the setter keeps it in 1..MaxCount.
        /// </summary>
        private uint m_count;

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(this.m_btnConfirm).onClick = new UIEventListener.VoidDelegate(this.OnClickConfirm);
            UIEventListener.Get(this.m_btnCancel).onClick = new UIEventListener.VoidDelegate(this.OnClickClose);
            // The add, reduce and input controls are optional, so each is wired only if assigned;
            // confirm and cancel are always wired.
            if (this.m_btnAddCount != null)
            {
                UIEventListener.Get(this.m_btnAddCount).onClick = new UIEventListener.VoidDelegate(this.OnClickAddCount);
            }
            if (this.m_btnReduceCount != null)
            {
                UIEventListener.Get(this.m_btnReduceCount).onClick = new UIEventListener.VoidDelegate(this.OnClickReduceCount);
            }
            if (this.m_inputCount != null)
            {
                this.m_inputCount.onSubmit.Add(new EventDelegate(new EventDelegate.Callback(this.OnInputValueSubmit)));
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // ExData must be a GiftDataContent, otherwise the cast throws.
            GiftDataContent exData = (GiftDataContent)wndData.ExData;
            base.OnShowWnd(wndData);
            this.Reset(exData);
        }

        private void Reset(GiftDataContent content)
        {
            // m_content is stored first because the Count assignment at the end reads MaxCount,
            // which subclasses compute from m_content.
            this.m_content = content;
            ClientData.ClientItemData itemByItemID = null;
            // Data (a present config entry) takes precedence over MailData (mall goods); if both
            // are null, only the count is reset.
            if (content.Data != null)
            {
                itemByItemID = CSingleton<ClientData.ClientItem>.Singleton.GetItemByItemID(content.Data.f_ItemID);
                // If the player does not hold the item, a data object is built from the item ID so
                // ConfigData and Count can still be read for the labels.
                if (itemByItemID == null)
                {
                    itemByItemID = ClientItemData.CreateItem(content.Data.f_ItemID, 0);
                }
                this.m_icon.mainTexture = content.Icon;
                this.m_name.text = UI_CellGiftItem.GetGiftName(content.Data);
                this.m_ownCount.text = string.Format(Localization.Get("拥有数量：{0}"), itemByItemID.Count);
                this.m_type.text = this.GetEffectType(content.Data.f_EffectRange);
                this.m_description.text = itemByItemID.ConfigData.f_Description;
            }
            else if (content.MailData != null)
            {
                itemByItemID = CSingleton<ClientData.ClientItem>.Singleton.GetItemByItemID(content.MailData.ItemID);
                if (itemByItemID == null)
                {
                    itemByItemID = ClientItemData.CreateItem(content.MailData.ItemID, 0);
                }
                this.m_icon.mainTexture = content.Icon;
                this.m_name.text = itemByItemID.ConfigData.f_Name;
                this.m_ownCount.text = string.Format(Localization.Get("拥有数量：{0}"), itemByItemID.Count);
                // Mall goods have no effect range, so they get the range-0 label.
                this.m_type.text = this.GetEffectType(0);
                this.m_description.text = itemByItemID.ConfigData.f_Description;
            }
            // Going through the setter clamps to MaxCount and writes "1" (or the clamped value)
            // into the input field.
            this.Count = 1;
        }

        /// <summary>
        /// Maps effect range 0, 1 and 2 to localized labels. Any other value logs an error and
        /// falls back to the range-0 label.
        /// </summary>
        private string GetEffectType(ushort range)
        {
            string str;
            switch (range)
            {
                case 0:
                    str = Localization.Get("双方可见特效");
                    break;

                case 1:
                    str = Localization.Get("单服可见特效");
                    break;

                case 2:
                    str = Localization.Get("全区可见特效");
                    break;

                default:
                    Debug.LogError("Unknown effect range: " + range);
                    str = Localization.Get("双方可见特效");
                    break;
            }
            return str;
        }

        private void OnClickConfirm(GameObject go)
        {
            // ReceiverId is virtual, so a subclass can supply a receiver the content does not fix;
            // with none, a message box is shown and nothing is sent.
            if (!this.ReceiverId.HasValue)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Custom.8"), null, null);
            }
            else
            {
                this.OnConfirm(this.m_content.Data, this.m_content.MailData, this.ReceiverId.Value, this.Count);
            }
        }

        private void OnClickAddCount(GameObject go)
        {
            // With MaxCount 5 and Count 5, this computes 6 and the setter clamps it back to 5.
            this.Count += 1;
        }

        private void OnClickReduceCount(GameObject go)
        {
            // At Count 1 this computes 0, which the setter raises back to 1.
            this.Count -= 1;
        }

        private void OnInputValueSubmit()
        {
            uint result = 0;
            // If parsing fails, the result stays 0 and the setter turns it into 1; a value such as
            // "99" is cut down to MaxCount.
            uint.TryParse(this.m_inputCount.value, out result);
            this.Count = result;
        }

        /// <summary>
        /// Sends one present request and shows a wait indicator until the reply arrives.
        /// </summary>
        protected void PresentGift(uint presentId, uint receivedId, uint count)
        {
            GameMSG_C2S_SendPresent data = new GameMSG_C2S_SendPresent
            {
                PresentID = presentId,
                ReceiverID = receivedId,
                Count = count
            };
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendMsgSendPresent(data, (r) =>
            {
                // The wait indicator is hidden first, then OnPresent receives the error code for
                // both success and failure, so callers can react to either.
                UIMessageMgr.ShowMsgWait(false, "");
                if (this.m_content.OnPresent != null)
                {
                    this.m_content.OnPresent(r.ErrorCode);
                }
                if (r.ErrorCode == 0)
                {
                    // Zero means success: this window is hidden and "OnPresentGiftClose" is
                    // broadcast for listeners elsewhere.
                    UIManager.HideUIWnd(UIID);
                    Messenger.Broadcast("OnPresentGiftClose");
                }
                else
                {
                    // On failure, the error code's string form is used as the localization key for
                    // the message.
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.ErrorCode.ToString()), null, null);
                }
            });
        }

        protected abstract void OnConfirm(Item_t_present present, ClientGoodsData mailData, uint receivedId, uint count);

        protected virtual uint? ReceiverId
        {
            get
            {
                return this.m_content.ReceiverId;
            }
        }

        protected abstract int MaxCount { get; }

        protected virtual uint Count
        {
            get
            {
                return this.m_count;
            }
            set
            {
                // The clamp is done in float, and the result is cast back to uint. With MaxCount
                // 3, the value 10 becomes 3 and 0 becomes 1.
                this.m_count = (uint)Mathf.Clamp(value, 1f, this.MaxCount);
                this.m_inputCount.value = this.m_count.ToString();
            }
        }

        /// <summary>
        /// Input passed to the window through UIWndData.ExData. Reset reads Data first and falls
        /// back to MailData; a null ReceiverId leaves the receiver to ReceiverId overrides.
        /// </summary>
        public class GiftDataContent
        {
            public Texture2D Icon;
            public Item_t_present Data;
            public ClientGoodsData MailData;
            public uint? ReceiverId;
            public string ReceiverName;
            public Action<int> OnPresent;

            public GiftDataContent(Texture2D icon, Item_t_present data, ClientGoodsData mailData, uint? receiverId, string receiverName, Action<int> onPresent)
            {
                this.Icon = icon;
                this.Data = data;
                this.MailData = mailData;
                this.ReceiverId = receiverId;
                this.ReceiverName = receiverName;
                this.OnPresent = onPresent;
            }
        }
    }
}
