/*
 * Holds the idol shop exchange table that is loaded from an asset bundle. Each row turns its
 * reward and material strings into client item objects on first read. It also works out, from the
 * client idol exchange counters, whether its per-day or lifetime exchange limit has been reached.
 * The table indexes rows by f_ExchangeID.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;

[Serializable]
public class Item_t_idolshop
{
    public uint f_ExchangeID;
    public string f_ItemID;
    public string f_ItemName_old;
    public string f_MaterialItem;
    public ushort f_Gender;
    public uint f_Limited_Times_PerDay;
    public uint f_Limited_Times;
    public uint HasBuyCount;

    private ClientData.ClientItemData mRewardItemData;

    /// <summary>
    /// Parses f_ItemID into an ID, a count and a third value, and creates the item from them. The
    /// result is cached, but a null from CreateItem leaves the field null, so the parse repeats on
    /// the next read.
    /// </summary>
    public ClientData.ClientItemData RewardItemData
    {
        get
        {
            if (mRewardItemData == null)
            {
                JallaRa.RewardItemElem reward = GameHelper.ParseRewardItem(f_ItemID);
                mRewardItemData = ClientData.ClientItemData.CreateItem(reward.m_nItemID, reward.m_nCount, reward.m_nMatune);
            }

            return mRewardItemData;
        }
    }

    private ClientData.ClientItemData mMaterialData;

    /// <summary>
    /// Same construction as RewardItemData, built from f_MaterialItem.
    /// </summary>
    public ClientData.ClientItemData MaterialData
    {
        get
        {
            if (mMaterialData == null)
            {
                JallaRa.RewardItemElem reward = GameHelper.ParseRewardItem(f_MaterialItem);
                mMaterialData = ClientData.ClientItemData.CreateItem(reward.m_nItemID, reward.m_nCount, reward.m_nMatune);
            }

            return mMaterialData;
        }
    }

    /// <summary>
    /// True when the limit is used up. A per-day limit above zero takes precedence, and the
    /// lifetime limit is then ignored; with both limits at zero the result is false. Missing
    /// exchange info, a missing map or no entry for this row all give false.
    /// </summary>
    public bool CantExcharge
    {
        get
        {
            // The counters are keyed by a byte, so only the low 8 bits of the exchange ID are
            // used: 300 becomes 44.
            byte playerID = (byte)f_ExchangeID;
            if (f_Limited_Times_PerDay > 0)
            {
                // The limit counts as reached when the day's recorded count is at least the limit.
                // With a limit of 3, a count of 3 gives true and a count of 2 gives false.
                return JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo != null &&
                       JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo.m_mapDay != null &&
                       JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo.m_mapDay.ContainsKey(playerID) &&
                       !(JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo.m_mapDay[playerID] <
                         f_Limited_Times_PerDay);
            }
            else
            {
                // Same test, made against the lifetime count in m_mapTotal.
                return f_Limited_Times > 0 && (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo != null &&
                                               JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo.m_mapTotal !=
                                               null &&
                                               JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo.m_mapTotal.
                                                   ContainsKey(playerID) &&
                                               !(JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolExchangeInfo.m_mapTotal[
                                                   playerID] < f_Limited_Times));
            }
        }
    }

    public string f_ItemName
    {
        get { return Localization.Get(f_ItemName_old); }
    }
}

public class Config_t_idolshop : ScriptableObject
{
    private Dictionary<uint, Item_t_idolshop> m_configDic;
    public Item_t_idolshop[] Array;


    public Dictionary<uint, Item_t_idolshop> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_idolshop>();
                foreach (Item_t_idolshop item in Array)
                {
                    // A later row with the same exchange ID replaces an earlier one. GetConfig
                    // returns null on a miss.
                    m_configDic[item.f_ExchangeID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_idolshop GetConfig(uint exchangeId)
    {
        if (configDic.ContainsKey(exchangeId))
        {
            return configDic[exchangeId];
        }
        return null;
    }

    public static Config_t_idolshop Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_idolshop.u");
        item.Load(() =>
        {
            // Singleton stays null until this callback runs, or if the asset is not this type.
            Singleton = item.AssetObj as Config_t_idolshop;
            item.Release();
        });
    }
}
