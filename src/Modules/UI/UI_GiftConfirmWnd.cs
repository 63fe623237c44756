/*
 * Base for gift confirmation windows. OnShowWnd expects a Content object in the window data, fills
 * the icon, name, owned count, effect range text and description, and resets Count to 1. Count is
 * clamped between 1 and the subclass's MaxCount and mirrored into the input field; the add, reduce
 * and typed-input paths all go through its setter. Confirm requires a receiver id and hands off to
 * the subclass's OnConfirm. That method can call PresentGift to send the request, report the error
 * code to the content's callback and close the window on success.
 */
using System;
using ClientData;
using UnityEngine;
using UnityEngine.Networking;
using JallaRa;

namespace Modules.UI
{
    public abstract class UI_GiftConfirmWnd : UI_VagueBackgroundWnd
    {
        /// <summary>
        /// Data handed to the window through UIWndData.ExData; a null ReceiverId leaves the choice
        /// of receiver to the subclass.
        /// </summary>
        public class Content
        {
            public Texture2D Icon;
            
            public Item_t_present Data;

            public uint? ReceiverId;

            public string ReceiverName;

            public Action<int> OnPresent;
            
            public Content(Texture2D icon, Item_t_present data, uint? receiverId = null, string receiverName = null, Action<int> onPresent = null)
            {
                Icon = icon;
                Data = data;
                ReceiverId = receiverId;
                ReceiverName = receiverName;
                OnPresent = onPresent;
            }
        }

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
        
        protected Content m_content;

        private uint m_count;
        
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(m_btnConfirm).onClick = OnClickConfirm;
            UIEventListener.Get(m_btnCancel).onClick = OnClickClose;
            UIEventListener.Get(m_btnAddCount).onClick = OnClickAddCount;
            UIEventListener.Get(m_btnReduceCount).onClick = OnClickReduceCount;
            m_inputCount.onSubmit.Add(new EventDelegate(OnInputValueSubmit));
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            // ExData must be a Content, or the cast throws.
            var content = (Content) wndData.ExData;
            base.OnShowWnd(wndData);
            Reset(content);
        }

        private void Reset(Content content)
        {
            m_content = content;
            var clientItemData = CSingleton<ClientItem>.Singleton.GetItemByItemID(content.Data.f_ItemID);
            // An item the player does not own yet gets a zero-count record, so the owned label
            // reads 0 and the description still comes from its config.
            if (clientItemData == null)
            {
                clientItemData = ClientItemData.CreateItem(content.Data.f_ItemID, 0);
            }

            m_icon.mainTexture = content.Icon;
            m_name.text = UI_CellGiftItem.GetGiftName(content.Data);
            m_ownCount.text = string.Format(Localization.Get("拥有数量：{0}"), clientItemData.Count);
            m_type.text = GetEffectType(content.Data.f_EffectRange);
            m_description.text = clientItemData.ConfigData.f_Description;
            Count = 1;
        }

        private string GetEffectType(ushort range)
        {
            string type;
            switch (range)
            {
                case 0:
                    type = Localization.Get("双方可见特效");
                    break;
                case 1:
                    type = Localization.Get("单服可见特效");
                    break;
                case 2:
                    type = Localization.Get("全区可见特效");
                    break;
                // Unknown ranges are logged and shown with the range-0 text.
                default:
                    Debug.LogError("Unknown effect range: " + range);
                    type = Localization.Get("双方可见特效");
                    break;
            }

            return type;
        }

        private void OnClickConfirm(GameObject go)
        {
            // Without a receiver the window stays open and only shows a message.
            if (ReceiverId == null)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Custom.8"));
                return;
            }
            
            OnConfirm(m_content.Data, ReceiverId.Value, Count);
        }

        protected abstract void OnConfirm(Item_t_present present, uint receivedId, uint count);

        private void OnClickAddCount(GameObject go)
        {
            ++Count;
        }

        private void OnClickReduceCount(GameObject go)
        {
            --Count;
        }

        private void OnInputValueSubmit()
        {
            // A failed parse leaves num at 0, which the setter clamps to 1; typing 20000 with a
            // MaxCount of 9999 gives 9999.
            uint.TryParse(m_inputCount.value, out var num);
            Count = num;
        }

        protected void PresentGift(uint presentId, uint receivedId, uint count)
        {
            var msg = new GameMSG_C2S_SendPresent()
            {
                PresentID = presentId,
                ReceiverID = receivedId,
                Count = count
            };

            UIMessageMgr.ShowMsgWait();
            // The wait indicator shown before sending is cleared first thing in the response
            // handler.
            Common.AppInterface.ClientHandle.SendMsgSendPresent(msg, r =>
            {
                UIMessageMgr.ShowMsgWait(false);

                // The caller's callback receives every error code, success included, before the
                // window reacts.
                if (m_content.OnPresent != null)
                {
                    m_content.OnPresent(r.ErrorCode);
                }
                
                if (r.ErrorCode == 0)
                {
                    // Success closes this window and broadcasts OnPresentGiftClose for other
                    // listeners.
                    UIManager.HideUIWnd(UIID);
                    Common.Messenger.Messenger.Broadcast("OnPresentGiftClose");
                    return;
                }
                // The error code's text is used as the localization key.
                UIMessageMgr.ShowMessageBoxOnlyOK(
                    Localization.Get(r.ErrorCode.ToString())
                );
            });
        }

        protected virtual uint? ReceiverId
        {
            get { return m_content.ReceiverId; }
        }

        protected abstract int MaxCount { get; }

        protected virtual uint Count
        {
            get { return m_count; }
            set
            {
                // Reducing from 1 gives 0, which is clamped back to 1; adding past MaxCount stays
                // at MaxCount.
                m_count = (uint) Mathf.Clamp(value, 1, MaxCount);
                m_inputCount.value = m_count.ToString();
            }
        }
    }
}
