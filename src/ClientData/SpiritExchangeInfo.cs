/*
 * Models a shard exchange shop: a list of goods plus today's refresh counters. CreateExchangeItem
 * builds each good from a server SpriteExchangeInfo by joining its config row with the first
 * reward parsed from that row. The count and price properties then read through those two
 * references. UnlockItem and SetItemVaild flip one flag on every entry whose exchangeID matches.
 */
using System;
using System.Collections.Generic;

using JallaRa;

namespace ClientData
{
    // 精灵碎片超市信息
    public class ClientSpiritExchangeInfo
    {
        public List<ClientSpiritExchangeItem> listItems = new List<ClientSpiritExchangeItem>();
        public UInt16 alreadyRefreshCount;      // 今天刷新次数
        public byte freeRefreshCount;           // 今天剩余免费刷新次数

        // 使某个商品变成可购买
        public void UnlockItem(UInt16 exchangeID)
        {
            // Scans the whole list instead of stopping at the first hit, so duplicate exchange IDs
            // are all updated; an unknown ID changes nothing.
            for (int i = 0; i < listItems.Count; i++)
            {
                if (listItems[i].exchangeID == exchangeID)
                {
                    // bUnlock true means locked, so clearing it makes the item purchasable.
                    listItems[i].bUnlock = false;
                }
            }
        }

        /// <summary>
        /// Clears bValid on every entry with this exchangeID, which by the field's meaning hides an
        /// item once it has been bought.
        /// </summary>
        public void SetItemVaild(UInt16 exchangeID)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                if (listItems[i].exchangeID == exchangeID)
                {
                    listItems[i].bValid = false;
                }
            }
        }

        public bool IsGetInfoAgain()
        {
            return false;
        }

    }

    // 精灵碎片超市道具信息
    public class ClientSpiritExchangeItem
    {
        public UInt16 exchangeID;
        public Item_t_spirit_exchange exchangeConfig;
        public ClientItemData itemData;
        public bool bUnlock;            // 是否锁定，锁定时不可购买
        public bool bValid;             // 是否有效，已购买过的不在显示
        /// <summary>
        /// Quantity comes from the reward item built in CreateExchangeItem; it is 0 until itemData
        /// is set.
        /// </summary>
        public UInt32 exchangeCount
        {
            get
            {
                if (itemData != null)
                {
                    return itemData.Count;
                }

                return 0;
            }
        }          // 兑换道具数量
        /// <summary>
        /// Reads f_GoldBellPrice from the config row; it is 0 when no row is attached, as with an
        /// item made by new instead of CreateExchangeItem.
        /// </summary>
        public UInt32 exchangePrice
        {
            get
            {
                if (exchangeConfig != null)
                {
                    return exchangeConfig.f_GoldBellPrice;       // 兑换价格
                }

                return 0;
            }
        }          // 兑换价格
        /// <summary>
        /// The unlock cost is the config's f_DiamondPrice, separate from the purchase price; it is
        /// 0 without a config row.
        /// </summary>
        public UInt32 unlockPrice
        {
            get
            {
                if (exchangeConfig != null)
                {
                    return exchangeConfig.f_DiamondPrice;       // 解锁价格
                }

                return 0;
            }
        }          // 解锁价格

        // 根据服务器数据创建精灵兑换物品
        public static ClientSpiritExchangeItem CreateExchangeItem(SpriteExchangeInfo info)
        {
            ClientSpiritExchangeItem data = new ClientSpiritExchangeItem();
            data.exchangeID = info.m_nExchangeID;
            data.bUnlock = info.m_bLocked;
            data.bValid = info.m_bValid;
            // The config lookup must return a row, because exchangeConfig is dereferenced on the
            // next line.
            data.exchangeConfig = Config_t_spirit_exchange.Singleton.GetConfig(data.exchangeID);
            List<GameHelper.RewardItem> rewards = GameHelper.ParseRewards(data.exchangeConfig.f_ExchangeItem);
            // Only the first parsed reward is kept, so the reward string must yield at least one
            // entry; its count and hold time are cast for CreateItem.
            data.itemData = ClientItemData.CreateItem(rewards[0].ItemID, (uint)rewards[0].ItemCount, (int)rewards[0].HoldTime);
            return data;
        }
    }
}
