/*
 * Confirmation window that buys a gift item and then presents it. Count is capped at 9999 by
 * MaxCount, and every change to Count recomputes the displayed total price. On confirm it stores
 * the present, receiver and count, quick-buys the item, and sends the present only when the
 * purchase callback reports result 2.
 */
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_ConfirmBuyGiftwnd : UI_GiftConfirmWnd
    {
        [SerializeField]
        private UILabel m_labelPrice;

        [SerializeField]
        private UISprite m_spritePrice;

        /// <summary>
        /// These three keep the confirm arguments so the purchase callback can send the present
        /// with them.
        /// </summary>
        private uint m_presentId;

        private uint m_receivedId;

        private uint m_buyCount;

        private Item_t_item m_item;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_confirm_buy_gift; }
        }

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
            ResetPrice();
        }

        protected override void OnConfirm(Item_t_present present, uint receivedId, uint count)
        {
            m_presentId = present.f_PresentId;
            m_receivedId = receivedId;
            m_buyCount = count;
            GameHelper.QuickBuyItem(present.f_ItemID,
                (ushort) count,
                ePriceType.ePriceType_SevenDay,
                false,
                (r, list) =>
                {
                    if (r != 2)
                    {
                        return;
                    }

                    PresentGift(m_presentId, m_receivedId, m_buyCount);
                }
            );
        }
        
        private void ResetPrice()
        {
            // The item config is looked up once and kept for later shows.
            if (m_item == null)
            {
                m_item = Config_t_item.Singleton.GetConfig(m_content.Data.f_ItemID);
            }

            uint price;
            string texture;
            GameHelper.TryGetPrice(m_item.f_ItemID, out price, out texture);
            // The total is unit price times the clamped count: a price of 30 with Count 4 shows
            // 120.
            uint num = price * Count;
            m_labelPrice.text = num.ToString();
            if (!string.IsNullOrEmpty(texture))
            {
                m_spritePrice.spriteName = texture;
                m_spritePrice.MakePixelPerfect();
            }
        }

        protected override uint Count
        {
            set
            {
                // The base setter clamps first, so the price uses the clamped count.
                base.Count = value;
                ResetPrice();
            }
            get
            {
                return base.Count;
            }
        }
    }
}
