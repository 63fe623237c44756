/*
 * Turns a courtyard shop purchase config entry and the player's level into display-ready fields
 * for one shop slot, and keeps them current as purchase counts arrive. Init copies the item name
 * and icon from the item config and derives price, discount text and limit flags, then calls
 * RefreshCount. Later, UpdateCount feeds in the day or total count and reruns RefreshCount. The
 * collection keys slots by item id and forwards count updates to the matching slot.
 */
using System;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class CourtyardShopInfo
    {
        /// <summary>
        /// Source config entry. RefreshCount reads its limit fields on every call, so Init must
        /// assign it first.
        /// </summary>
        private Item_t_home_purchase m_Purchase;

        private UInt32 m_ItemId;
        private string m_ItemName;
        private string m_ItemIcon;
        /// <summary>
        /// Count reported for the active limit. It stays 0 until UpdateCount supplies a value.
        /// </summary>
        private UInt32 m_LeftCount;

        private UInt16 m_ItemType;
        private UInt32 m_ItemCount;
        private string m_StrItemCount;

        private string m_Currency;
        private string m_Discount;
        private UInt32 m_Price;
        private string m_OldPrice;

        private bool m_HasDiscount;
        private UInt32 m_First;

        private bool m_HasLimit;
        private bool m_HasDayLimit;
        private bool m_HasTotalLimit;
        private string m_StrLimitCount;

        private bool m_CanDayBuy;
        private bool m_CanTotalBuy;
        private UInt32 m_CanBuyCount;

        private Color m_BottonColor;
        private string m_StrLimitTxt;
        private string m_StrUnLockTxt;

        private bool m_IsUnLock;


        public string TextureBg
        {
            get
            {
                return "bg_item";
            }
        }

        public string TextureFolder
        {
            get
            {
                return "CommonTex/";
            }
        }

        public UInt32 ItemId
        {
            get
            {
                return m_ItemId;
            }
        }

        public string ItemName
        {
            get
            {
                return m_ItemName;
            }
        }

        public string ItemIcon
        {
            get
            {
                return m_ItemIcon;
            }
        }

        public UInt16 ItemType
        {
            get
            {
                return m_ItemType;
            }
        }

        public bool ShowCount
        {
            get
            {
                return m_ItemCount > 1;
            }
        }

        public UInt32 ItemCount
        {
            get
            {
                return m_ItemCount;
            }
        }

        public string StrItemCount
        {
            get
            {
                return m_StrItemCount;
            }
        }

        public string Currency
        {
            get
            {
                return m_Currency;
            }
        }

        public string Discount
        {
            get
            {
                return m_Discount;
            }
        }

        public UInt32 Price
        {
            get
            {
                return m_Price;
            }
        }

        public string OldPrice
        {
            get
            {
                return m_OldPrice;
            }
        }

        public bool HasDiscount
        {
            get
            {
                return m_HasDiscount;
            }
        }

        public UInt32 First
        {
            get
            {
                return m_First;
            }
        }

        public bool HasLimit
        {
            get
            {
                return m_HasLimit;
            }
        }

        public bool HasDayLimit
        {
            get
            {
                return m_HasDayLimit;
            }
        }

        public bool HasTotalLimit
        {
            get
            {
                return m_HasTotalLimit;
            }
        }

        public string StrLimitCount
        {
            get
            {
                return m_StrLimitCount;
            }
        }

        public UInt32 LeftCount
        {
            get
            {
                return m_LeftCount;
            }
        }

        public bool CanDayBuy
        {
            get
            {
                return m_CanDayBuy;
            }
        }

        public bool CanTotalBuy
        {
            get
            {
                return m_CanTotalBuy;
            }
        }

        public UInt32 CanBuyCount
        {
            get
            {
                return m_CanBuyCount;
            }
        }

        public Color BottonColor
        {
            get
            {
                return m_BottonColor;
            }
        }

        public string StrLimitTxt
        {
            get
            {
                return m_StrLimitTxt;
            }
        }

        public bool IsUnLock
        {
            get
            {
                return m_IsUnLock;
            }
        }

        public string StrUnLockTxt
        {
            get
            {
                return m_StrUnLockTxt;
            }
        }

        public Item_t_home_purchase ItemPurchase
        {
            get
            {
                return m_Purchase;
            }
        }

        /// <summary>
        /// Order matters here: the limit flags and m_IsUnLock must be set before RefreshCount,
        /// which reads all of them.
        /// </summary>
        public void Init(byte level, Item_t_home_purchase purchase)
        {
            m_Purchase = purchase;
            Item_t_item item = Config_t_item.Singleton.GetConfig(purchase.f_ItemID);
            m_ItemId = item.f_ItemID;
            m_ItemName = item.f_Name;
            m_ItemIcon = item.f_IconName;
            m_ItemType = m_Purchase.f_ItemType;
            m_ItemCount = m_Purchase.f_ItemCount;
            m_StrItemCount = string.Format("x{0}", m_ItemCount);
            m_Currency = Common.CommonFunc.GetCurrencySpriteName(m_Purchase.f_Currency);
            // The discount is stored in hundredths, so 80 becomes 8 and is formatted into the
            // localized pattern.
            m_Discount = string.Format(Localization.Get("{0}折"), m_Purchase.f_Discount * 0.1f);
            // Scales the price by the discount percent and truncates through the cast. For
            // example, 99 at 85 gives 84.15, stored as 84. At 100 the price is unchanged.
            m_Price = (UInt32)((float)(m_Purchase.f_Price3 * m_Purchase.f_Discount) / 100.0f);
            m_OldPrice = string.Format("[s]{0}[/s]", m_Purchase.f_Price3.ToString());
            // Any value under 100 counts as a discount, so 100 means full price.
            m_HasDiscount = m_Purchase.f_Discount < 100;
            m_First = m_Purchase.f_First;
            m_HasDayLimit = m_Purchase.f_LimitedTimesPerDay != 0;
            m_HasTotalLimit = m_Purchase.f_LimitedTimes != 0;
            // A slot is limited when either the per-day or the total limit is nonzero; 0 means no
            // limit of that kind.
            m_HasLimit = HasDayLimit || HasTotalLimit;
            // The slot is unlocked when the level meets or exceeds the config's unlock level.
            m_IsUnLock = level >= purchase.f_UnlockLevel;
            this.RefreshCount();
            // The day-limit label wins whenever a day limit exists, even if a total limit is also
            // set.
            m_StrLimitTxt = HasDayLimit ? Localization.Get("每日限购") : Localization.Get("限购次数");
            m_StrUnLockTxt = m_IsUnLock ? Localization.Get("购  买") : Localization.Get("未解锁");
        }

        /// <summary>
        /// Unlimited slots ignore counts entirely. When both limits exist, only dayCount is used
        /// and totalCount is dropped.
        /// </summary>
        public void UpdateCount(UInt32 dayCount, UInt32 totalCount)
        {
            if(HasLimit)
            {
                if (HasDayLimit)
                {
                    m_LeftCount = dayCount;
                }
                else
                {
                    m_LeftCount = totalCount;
                }
                this.RefreshCount();
            }
        }

        private void RefreshCount()
        {
            // Shows the count over the active limit, checking the day limit first. For example,
            // count 2 with day limit 5 gives 2/5.
            this.m_StrLimitCount = string.Format("{0}/{1}", m_LeftCount, HasDayLimit ? m_Purchase.f_LimitedTimesPerDay : m_Purchase.f_LimitedTimes);
            // In that example CanDayBuy is true and CanBuyCount is 5 minus 2, which is 3.
            // Unlimited slots get CanBuyCount 0.
            this.m_CanDayBuy = HasDayLimit && m_LeftCount < m_Purchase.f_LimitedTimesPerDay;
            this.m_CanTotalBuy = HasTotalLimit && m_LeftCount < m_Purchase.f_LimitedTimes;
            this.m_CanBuyCount = HasLimit ? (HasDayLimit ? m_Purchase.f_LimitedTimesPerDay - m_LeftCount : m_Purchase.f_LimitedTimes - m_LeftCount) : 0;
            // The button is white only when buying is allowed and the slot is unlocked, and black
            // otherwise.
            if (m_HasLimit)
            {
                if (HasDayLimit)
                {
                    m_BottonColor = CanDayBuy && m_IsUnLock ? Color.white : Color.black;
                }
                // This runs after the day check, so when both limits exist the total-limit result
                // overwrites the day-limit colour.
                if (HasTotalLimit)
                {
                    m_BottonColor = CanTotalBuy && m_IsUnLock ? Color.white : Color.black;
                }
            }
            else
            {
                m_BottonColor = m_IsUnLock ? Color.white : Color.black;
            }
        }
    }

    public class CourtyardShopDataColl : DataCollection<CourtyardShopInfo, UInt32>
    {
        /// <summary>
        /// Item ids not in the collection are ignored without any notice.
        /// </summary>
        public void UpdateCount(UInt32 itemId, uint dayCount, uint totalCount)
        {
            if(_informations.ContainsKey(itemId))
            {
                _informations[itemId].UpdateCount(dayCount, totalCount);
            }
        }
    }
}
