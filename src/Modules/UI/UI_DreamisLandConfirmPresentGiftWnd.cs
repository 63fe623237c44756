/*
 * Concrete confirm window for giving away an item the player already holds. When the content names
 * no receiver, a target picker is shown and filled from the friend list, with the first friend
 * preselected. ReceiverId then falls back to the picked friend. MaxCount is the player's total
 * count of the item. On confirm, a give-gift message is broadcast and the window closes at once,
 * without waiting for any reply.
 */
namespace Modules.UI
{
    using ClientData;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UIAnimation;
    using UnityEngine;
    using JallaRa.Network.Utility;

    public class UI_DreamisLandConfirmPresentGiftWnd : UI_DreamIsLandGiftConfirmWnd
    {
        [SerializeField]
        private GameObject m_popObj;
        [SerializeField]
        private UI_PresentTargetWidget m_targetTemplate;
        [SerializeField]
        private UIGrid m_grid;
        [SerializeField]
        private GameObject m_btnPop;
        [SerializeField]
        private UILabel m_labelSelectedTarget;
        [SerializeField]
        private GameObject m_targetObj;
        [SerializeField]
        private UILabel m_titleLabel;
        /// <summary>
        /// Friend chosen in the picker; only used when the content has no fixed receiver.
        /// </summary>
        private FriendInfo m_selectedTarget;
        /// <summary>
        /// Pooled target widgets, reused across refreshes and grown as needed.
        /// </summary>
        private List<UI_PresentTargetWidget> m_targets;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(this.m_btnPop).onClick = new UIEventListener.VoidDelegate(this.OnClickPop);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            bool flag = base.m_content.ReceiverId.HasValue;
            // The target picker is shown only when the receiver is not fixed by the content.
            this.m_targetObj.SetActive(!flag);
            this.m_titleLabel.text = Localization.Get("赠送礼物");
            if (!flag)
            {
                // With no friends, FirstOrDefault yields null, which clears the selection label.
                this.SelectedTarget = CSingleton<ClientData.ClientFriend>.Singleton.ListFriend.FirstOrDefault<FriendInfo>();
                this.RefreshTargets();
                this.m_popObj.SetActive(false);
            }
        }

        private void OnClickPop(GameObject go)
        {
            this.SwitchPopList();
        }

        private void OnClickTarget(UI_PresentTargetWidget self)
        {
            // Opening the popup is what lists targets, so picking one toggles the popup closed
            // again.
            this.SelectedTarget = self.Data;
            this.SwitchPopList();
        }

        private void RefreshTargets()
        {
            if (this.m_targets == null)
            {
                this.m_targets = new List<UI_PresentTargetWidget>();
            }
            int index = 0;
            // Widgets are reused by position and new ones cloned from the template only when the
            // pool is short; leftovers past the friend count are hidden.
            for (int i = 0; i < CSingleton<ClientData.ClientFriend>.Singleton.ListFriend.Count; i++)
            {
                FriendInfo data = CSingleton<ClientData.ClientFriend>.Singleton.ListFriend[i];
                UI_PresentTargetWidget item;
                if (index < this.m_targets.Count)
                {
                    item = this.m_targets[index];
                }
                else
                {
                    item = UI_PresentTargetWidget.Instantiate(this.m_targetTemplate.gameObject, this.m_grid.transform);
                    this.m_targets.Add(item);
                }
                // The highlight uses reference equality, so only the exact FriendInfo instance
                // held as the selection is marked.
                item.Reset(data, (object)this.SelectedTarget == (object)data, new Action<UI_PresentTargetWidget>(this.OnClickTarget));
                item.gameObject.SetActive(true);
                index++;
            }
            for (int j = index; j < this.m_targets.Count; j++)
            {
                this.m_targets[j].gameObject.SetActive(false);
            }
            this.m_grid.Reposition();
        }

        private void SwitchPopList()
        {
            bool activeSelf = !this.m_popObj.activeSelf;
            this.m_popObj.SetActive(activeSelf);
            if (activeSelf)
            {
                // Targets are rebuilt only when the popup opens, so the highlight matches the
                // current selection.
                this.RefreshTargets();
            }
        }

        protected override uint? ReceiverId
        {
            get
            {
                // A receiver fixed by the content wins over the picked friend; with neither,
                // confirm shows the base window's message.
                if (base.m_content.ReceiverId.HasValue)
                {
                    return base.m_content.ReceiverId;
                }
                if (this.SelectedTarget != null)
                {
                    return new uint?(this.SelectedTarget.RoleID);
                }
                return null;
            }
        }

        private FriendInfo SelectedTarget
        {
            get
            {
                return this.m_selectedTarget;
            }
            set
            {
                // Assigning null clears the selection and the label.
                this.m_selectedTarget = value;
                if (value != null)
                {
                    UI_PresentTargetWidget.ResetNameLabel(this.m_labelSelectedTarget, value.Name, value.Sex);
                }
                else
                {
                    this.m_labelSelectedTarget.text = "";
                }
            }
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_dreamislandconfirm_present_gift;
            }
        }

        protected override int MaxCount
        {
            get
            {
                if (base.m_content.Data != null)
                {
                    // The present's item ID takes precedence; otherwise MailData must be non-null.
                    // The uint total is cast to int for the clamp.
                    return (int)CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(base.m_content.Data.f_ItemID);
                }
                return (int)CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(base.m_content.MailData.ItemID);
            }
        }
        protected override void OnConfirm(Item_t_present present, ClientGoodsData mailData, uint receivedId, uint count)
        {
            if (present != null)
            {
                // Presents broadcast their present ID; otherwise the goods' item ID is broadcast.
                // Both use three uint arguments: ID, receiver and count.
                Common.Messenger.Messenger<uint, uint, uint>.Broadcast("OnGiveOtherPlayerGift", present.f_PresentId, receivedId, count);
            }
            else
            {
                Common.Messenger.Messenger<uint, uint, uint>.Broadcast("OnGiveOtherPlayerCloth", mailData.ItemID, receivedId, count);
            }
            // The window closes right after broadcasting, whether or not the request later
            // succeeds.
            this.Close();
        }
    }
}
