/*
 * Serves witch shop exchange rows from an asset bundle, keyed by f_ExchangeID. Each row builds its
 * reward and material items on first read and can report whether its exchange limit is used up.
 * The limit check reads the per-exchange totals on the shared activity singleton each time it is
 * asked, so it follows whatever those totals currently hold.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

[System.Serializable]
public class Item_t_Witchshop
{
    //已兑换
    public uint HasBuyCount = 0;

    ClientItemData mRewardItemData = null;
    ClientItemData mMaterialData = null;

    public uint f_ExchangeID;
    public string f_ItemID;
    public string f_ItemName_old;
    public string f_MaterialItem;
    public ushort f_Gender;
    public uint f_ExchangeLimit;
    public ushort f_New;

    public ClientItemData RewardItemData
    {
        get
        {
            if (mRewardItemData == null)
            {
                // The reward string is parsed once and the built item is cached, so changing
                // f_ItemID afterwards does not change RewardItemData.
                RewardItemElem rei = GameHelper.ParseRewardItem(f_ItemID);
                mRewardItemData = ClientItemData.CreateItem(rei.m_nItemID, rei.m_nCount, rei.m_nMatune);
            }
            return mRewardItemData;
        }
    }

    public ClientItemData MaterialData
    {
        get
        {
            if (mMaterialData == null)
            {
                // Same caching as RewardItemData, built from f_MaterialItem.
                RewardItemElem rei = GameHelper.ParseRewardItem(f_MaterialItem);
                mMaterialData = ClientItemData.CreateItem(rei.m_nItemID, rei.m_nCount, rei.m_nMatune);
            }
            return mMaterialData;
        }
    }

    public bool CantExcharge
    {
        get
        {
            // The exchange ID is cut to its low byte before the lookup, so for example ID 257 is
            // looked up as 1.
            byte exid = (byte)f_ExchangeID;
            // A limit of 0 means no limit. A missing info object, map or entry counts as nothing
            // exchanged. Only a recorded total at or above the limit blocks the exchange, so limit
            // 3 with total 3 returns true.
            if(f_ExchangeLimit > 0 
                && CSingleton<ClientData.ClientActivity>.Singleton._BusineExchangeInfo != null
                && CSingleton<ClientData.ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal != null
                && CSingleton<ClientData.ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal.ContainsKey(exid) 
                && CSingleton<ClientData.ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal[exid] >= f_ExchangeLimit)
            {
                return true;
            }
            return false;
        }
    }

    public string f_ItemName
    {
        get
        {
            // The name is looked up in the localization table on every read, using the key stored
            // in f_ItemName_old.
            return Localization.Get(f_ItemName_old);
        }
    }
}

public class Config_t_Witchshop : ScriptableObject
{
    private Dictionary<uint, Item_t_Witchshop> m_configDic = null;
    public Dictionary<uint, Item_t_Witchshop> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_Witchshop>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_ExchangeID] = i;
                }
            }
            return m_configDic;
        }
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_Witchshop GetConfig(uint exchangeId)
    {
        if (configDic.ContainsKey(exchangeId))
            return configDic[exchangeId];
        return null;
    }

    public Item_t_Witchshop[] Array;
    public static Config_t_Witchshop Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_Witchshop.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_Witchshop;
            item.Release();
        });
    }
}
