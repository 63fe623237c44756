/*
 * Lists every configured present with a positive id as a widget: type 1 goes into the first grid
 * and any other type into the second. The Content given on show decides what a click does. When it
 * carries an action, the clicked present's id is passed to that action (after a quick buy if none
 * is owned) and the window closes. When it has no action, a gift confirm window opens for the
 * receiver. Closing plays the m_anim hide animation and hides the window through UIManager only
 * when that animation reports it is done.
 */
using System;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_PresentGiftWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private GameObject closeUIBtn;
        [SerializeField]
        private BackAndForthWindow m_anim;
        [SerializeField]
        private GameObject m_giftTemplate;
        [SerializeField]
        private UIScrollView m_scroll;
        [SerializeField]
        private UIGrid m_grid1;
        [SerializeField]
        private UIGrid m_grid2;

        [SerializeField]
        private GameObject tagTitle = null;

        /// <summary>
        /// Set on each show and read by the close button and click handlers.
        /// </summary>
        Content m_content;

        protected override UIFlag UIFlag { get { return UIFlag.ui_present_gift; } }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // If an action was supplied, closing reports 0 in place of a present id before hiding.
            UIEventListener.Get(closeUIBtn).onClick = delegate (GameObject go)
            {
                if (m_content.action != null)
                    m_content.action(0);
                Hide();
            };
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            m_content = (Content)wndData.ExData;
            base.OnShowWnd(wndData);
            m_anim.Show();
            // Widgets are instantiated on every show. Config entries with id 0 are skipped.
            for (int i = 0, imax = Config_t_present.Singleton.Array.Length; i < imax; i++)
            {
                var present = Config_t_present.Singleton.Array[i];
                if (present.f_PresentId > 0)
                {
                    var root = (present.f_Type == 1) ? m_grid1.transform : m_grid2.transform;
                    var widget = UI_GiftWidget.Instantiate(m_giftTemplate, root);
                    widget.ShowAndReset(present, OnClickWidget);
                }
            }

            // The title is shown only in plain sending mode, that is, when no action was supplied.
            tagTitle.SetActive(m_content.action == null);

            // Repositioning is deferred through Invoke rather than called directly, so the grids
            // lay out the widgets that were just created.
            Invoke("ResetScroll", 0);
        }

        void OnClickWidget(UI_GiftWidget widget)
        {
            // A type-2 present can be given only when the player is not single and the couple id
            // equals the receiver. Otherwise a tip is shown and nothing else happens.
            if (widget.Present.f_Type == 2)
            {
                if (CSingleton<ClientData.ClientCouple>.Singleton.Single ||
                    CSingleton<ClientData.ClientCouple>.Singleton.CoupleId != m_content.ReceiverId)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您与对方非情侣关系，不可赠送情缘礼物。"));
                    return;
                }
            }

            var count = CSingleton<ClientItem>.Singleton.GetItemAllCount(widget.Present.f_ItemID);

            if(m_content.action != null)
            {
                var act = new System.Action(() =>
                {
                    m_content.action(widget.Present.f_PresentId);
                    this.Hide();
                });
                // If the item is owned, the action runs at once. Otherwise a quick-buy window for
                // one unit opens, and its success callback refreshes the widget and then runs the
                // same action.
                if (count > 0)
                {
                    act();
                    return;
                }
                UI_QuickBuyWnd.CreateWnd(widget.Present.f_ItemID, 1, () => 
                {
                    widget.ResetSelf();
                    act();
                }, true);
                return;
            }

            count = CSingleton<ClientItem>.Singleton.GetItemAllCount(widget.Present.f_ItemID);
            // The owned count picks which confirm window opens: a plain confirm when the item is
            // held, or the confirm-and-buy variant when it is not.
            UIFlag flags = (count > 0) ? UIFlag.ui_gift_confirm : UIFlag.ui_gift_confirm_buy;

            UI_GiftConfirmWnd.Content content = new UI_GiftConfirmWnd.Content(widget.Icon, widget.Present, m_content.ReceiverId, m_content.ReceiverName, (int errorCode) =>
            {
                // On error code 0 the widget is refreshed. For type-2 presents a tip also shows
                // the present's love value.
                if (errorCode == 0)
                {
                    widget.ResetSelf();
                    if (widget.Present.f_Type == 2)
                    {
                        UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("成功增加情缘值{0}点。"), widget.Present.f_LoveValue));
                    }
                }
            });
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, flags, UIFlag.ui_present_gift, true, content);
        }

        void ResetScroll()
        {
            m_grid1.Reposition();
            m_grid2.Reposition();
            m_scroll.ResetPosition();
        }

        /// <summary>
        /// Starts the slide-out animation and sets the animation's OnHide so that UIManager hides
        /// the window once the animation has finished.
        /// </summary>
        public void Hide()
        {
            m_anim.Hide();
            m_anim.OnHide = () => {
                UIManager.HideUIWnd(this.UIID);
            };
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            this.Hide();
        }

        public class Content
        {
            public uint ReceiverId;
            public string ReceiverName;
            public Action<uint> action;

            public Content(uint receiverId, string receiverName, Action<uint> act = null)
            {
                ReceiverId = receiverId;
                ReceiverName = receiverName;
                action = act;
            }
        }
    }
}
