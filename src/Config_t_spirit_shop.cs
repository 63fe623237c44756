/*
 * Defines the spirit shop exchange row and loads the shop table into Singleton, keyed by
 * f_ExchangeID. Each row combines static table data with the player's exchange records held by the
 * ClientSpirit singleton. The count properties and CanExcharge read those records on every access.
 * The reward and material item data are parsed from their strings once and cached on the row.
 */
using System;
using System.Collections.Generic;

using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

[Serializable]
public class Item_t_spirit_shop
{
    /// <summary>
    /// 玩家兑换总次数
    /// </summary>
    public uint m_totalExchangeCount;
    public uint TotalExchangeCount
    {
        get
        {
            // Returns the record's total count only when the record for this exchange has type 1;
            // any other type, a missing record or a missing list gives 0. Reading the property
            // also copies the value into m_totalExchangeCount, which is not updated anywhere else.
            if (CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange != null
                && CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange.ContainsKey (f_ExchangeID)
                && CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nType == 1)
            {
                m_totalExchangeCount = CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nTotalTimes;
                return m_totalExchangeCount;
            }
            return 0;
        }
    }

    /// <summary>
    /// 玩家兑换榜周期内的兑换次数
    /// </summary>
    public uint m_weekExchangeCount;
    public uint WeekExchangeCount
    {
        get
        {
            // Works like TotalExchangeCount but for type 2 records: it returns the count for the
            // current period and stores it in m_weekExchangeCount.
            if (CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange != null
                && CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange.ContainsKey(f_ExchangeID)
                && CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nType == 2)
            {
                m_weekExchangeCount = CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nWeekTimes;
                return m_weekExchangeCount;
            }
            return 0;
        }
    }
    private ClientItemData mRewardItemData;
    public ClientItemData RewardItemData
    {
        get
        {
            // Parsed from f_ItemID on first read and kept, so later changes to f_ItemID are not
            // reflected.
            if (mRewardItemData == null)
            {
                RewardItemElem elem = GameHelper.ParseRewardItem(f_ItemID);
                mRewardItemData = ClientItemData.CreateItem(elem.m_nItemID, elem.m_nCount, elem.m_nMatune);
            }
            return mRewardItemData;
        }
    }
    private ClientItemData mMaterialData;
    public ClientItemData MaterialData
    {
        get
        {
            // Cached in the same way as RewardItemData, but built from f_MaterialItem.
            if (mMaterialData == null)
            {
                RewardItemElem elem = GameHelper.ParseRewardItem(f_MaterialItem);
                mMaterialData = ClientItemData.CreateItem(elem.m_nItemID, elem.m_nCount, elem.m_nMatune);
            }
            return mMaterialData;
        }
    }
    public bool CanExcharge
    {
        get
        {
            // With no exchange list loaded, the item cannot be exchanged at all.
            if (CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange != null)
            {
                // The record's m_nType, not f_ShopType, picks which limit applies. For example, a
                // type 1 record with 3 total exchanges against an f_LimitedTimes of 3 gives false,
                // while 2 exchanges give true.
                if (CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange.ContainsKey(f_ExchangeID))
                {
                    if (CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nType == 1)
                        return CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nTotalTimes < f_LimitedTimes;
                    else if (CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nType == 2)
                        return CSingleton<ClientSpirit>.Singleton.m_listSpiritExchange[f_ExchangeID].m_nWeekTimes < f_WeekLimitedTimes;
                }
                // Having no record for this exchange yet, or a record of any other type, counts as
                // no limit reached.
                return true;
            }
            else
            {
                return false;
            }

        }
    }

    /// <summary>
    /// 兑换ID
    /// (唯一标识)
    /// </summary>
    public uint f_ExchangeID;
    /// <summary>
    /// 兑换类型:1-永久兑换|2-周期兑换
    /// </summary>
    public ushort f_ShopType;
    /// <summary>
    /// 兑换商店类型
    /// </summary>
    public uint f_ShopID;
    /// <summary>
    /// 物品ID
    /// (可以随机)
    /// </summary>
    public string f_ItemID;
    /// <summary>
    /// 物品名称
    /// </summary>
    public string f_ItemName_old;
	public string f_ItemName
	{
		get
		{
			return Localization.Get(f_ItemName_old);
		}
	}
    /// <summary>
    /// 需要兑换的
    /// </summary>
    public string f_MaterialItem;
    /// <summary>
    /// 性别限制
    /// </summary>
    public ushort f_Gender;
    /// <summary>
    /// 永久限制兑换次数
    /// </summary>
    public uint f_LimitedTimes;
    /// <summary>
    /// 周期限制兑换次数
    /// </summary>
    public uint f_WeekLimitedTimes;
    /// <summary>
    /// 优先级
    /// </summary>
    public uint f_First;

}
public class Config_t_spirit_shop : ScriptableObject
{
    public static Config_t_spirit_shop Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_shop> m_configDic;

    public Dictionary<uint, Item_t_spirit_shop> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_shop>();
                foreach (var temp in Array)
                {
                    // A later row with the same f_ExchangeID replaces the earlier one.
                    m_configDic[temp.f_ExchangeID] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_shop[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_shop.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_shop;
            item.Release();
        });
    }


    public Item_t_spirit_shop GetConfig(uint exchangeID)
    {
        if (configDic.ContainsKey(exchangeID))
        {
            return configDic[exchangeID];
        }
        // Unknown IDs return null without logging.
        return null;
    }
}
