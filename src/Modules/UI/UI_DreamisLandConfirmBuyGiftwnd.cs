/*
 * Quick-buy confirm window for a gift, built on UI_DreamIsLandGiftConfirmWnd, which supplies
 * m_content and the Count value. It shows the unit price times Count and refreshes that total
 * whenever Count is set. On confirm with present data it starts a quick buy at the seven-day price
 * type and, when the callback reports code 2, broadcasts the gift with its present id, receiver
 * and count.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network;

namespace Modules.UI
{
    public class UI_DreamisLandConfirmBuyGiftwnd : UI_DreamIsLandGiftConfirmWnd
    {
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_dreamislandconfirm_buy_gift; }
        }

        #region inspector
        [SerializeField]
        private UILabel m_labelPrice;

        [SerializeField]
        private UISprite m_spritePrice;

        [SerializeField]
        private UILabel m_titleLabel;
        #endregion

        private uint m_presentId;
        private uint m_receivedId;
        private uint m_buyCount;

        private Item_t_item m_item;

        /// <summary>
        /// Count cap handed to the base window.
        /// </summary>
        protected override int MaxCount
        {
            get { return 9999; }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        public override void OnShowWnd(UIWndData wndData)
        {

            base.OnShowWnd(wndData);
            m_titleLabel.text = Localization.Get("快捷购买");
            ResetPrice();
        }

        /// <summary>
        /// The ids and count are stored, but only a confirm with present data starts a purchase.
        /// The window closes right away and the broadcast happens later inside the purchase
        /// callback.
        /// </summary>
        protected override void OnConfirm(Item_t_present present, ClientGoodsData mailData, uint receivedId, uint count)
        {
            if (present != null)
            {
                m_presentId = present.f_PresentId;
            }
            m_receivedId = receivedId;
            m_buyCount = count;
            uint itemID = 0;
            
            if (present != null)
            {
                itemID = present.f_ItemID;
            }
            else
            {
                itemID = mailData.ItemID;
            }


            if (present != null)
            {
                GameHelper.QuickBuyItem(itemID, (ushort)count, ePriceType.ePriceType_SevenDay, false, (code, list)=>
                         {
                             // Any result code other than 2 ends the callback without
                             // broadcasting.
                             if (code != 2)
                                 return;
                
                             if (present != null)
                             {
                                 Messenger<uint, uint, uint>.Broadcast("OnGiveOtherPlayerGift", present.f_PresentId, receivedId, count);
                             }
                         }
                );
            }
            Close();
        }
        
        private void ResetPrice()
        {
            // The item config is resolved once, from the present id when present data exists, else
            // from the mail goods.
            if (m_item == null)
            {
                if (m_content.Data != null)
                {
                    m_item = Config_t_item.Singleton.GetConfig(m_content.Data.f_ItemID);
                }
                else if (m_content.MailData != null)
                {
                    m_item = m_content.MailData.ItemData.ConfigData;
                }
            }

            uint price;
            string icon;
            GameHelper.TryGetPrice(m_item.f_ItemID, out price, out icon);
            // Total is unit price times count in uint, for example 30 × 4 = 120.
            uint price2 = price * Count;

            m_labelPrice.text = price2.ToString();

            // An empty icon name leaves the sprite as it was; a new one is set and resized to its
            // native size.
            if (!string.IsNullOrEmpty(icon))
            {
                m_spritePrice.spriteName = icon;
                m_spritePrice.MakePixelPerfect();
            }
        }
        
        /// <summary>
        /// Setting Count refreshes the price label so the total follows the chosen count.
        /// </summary>
        protected override uint Count
        {
            get { return base.Count; }
            set
            {
                base.Count = value;
                ResetPrice();
            }
        }
    }
}
