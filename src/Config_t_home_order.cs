/*
 * Defines the home order rows and their table, keyed by f_TaskId. Each row parses its demand and
 * reward strings into RewardItemElem lists the first time they are read and caches them. The
 * caches are NonSerialized, so they are rebuilt after loading rather than stored in the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
[Serializable]
public class Item_t_home_order
{
    [NonSerialized]
    private List<RewardItemElem> demandItemList = null;

    [NonSerialized]
    private List<RewardItemElem> rewardItemList = null;

    public List<RewardItemElem> DemandItemList
    {
        get
        {
            if (demandItemList == null)
            {
                demandItemList = new List<RewardItemElem>();
                // f_ItemID holds "id,count,m_nMatune" entries separated by '|', e.g.
                // "1001,5,0|1002,2,1" yields two elements. Empty entries from doubled or trailing
                // pipes are dropped, and an entry with fewer than three fields throws
                // IndexOutOfRangeException.
                string[] rewards = f_ItemID.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0, imax = rewards.Length; i < imax; ++i)
                {
                    string[] word = rewards[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    RewardItemElem elem = new RewardItemElem();
                    elem.m_nItemID = uint.Parse(word[0]);
                    elem.m_nCount = uint.Parse(word[1]);
                    elem.m_nMatune = int.Parse(word[2]);
                    demandItemList.Add(elem);
                }
            }
            // The same cached list is returned on every call, so a caller that edits it changes
            // what later callers see.
            return demandItemList;
        }
    }

    public List<RewardItemElem> RewardItemList
    {
        get
        {
            if (rewardItemList == null)
            {
                rewardItemList = new List<RewardItemElem>();

                // The currency reward is always the first element and must hold one
                // "id,count,m_nMatune" triple. An empty f_CurrencyReward throws because items[0]
                // does not exist.
                RewardItemElem itemElem = new RewardItemElem();
                string[] items = f_CurrencyReward.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                itemElem.m_nItemID = uint.Parse(items[0]);
                itemElem.m_nCount = uint.Parse(items[1]);
                itemElem.m_nMatune = int.Parse(items[2]);
                rewardItemList.Add(itemElem);


                // Material rewards follow in listed order, using the same pipe and comma format as
                // the demand list.
                string[] rewards = f_MaterialReward.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0, imax = rewards.Length; i < imax; ++i)
                {
                    string[] word = rewards[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    RewardItemElem elem = new RewardItemElem();
                    elem.m_nItemID = uint.Parse(word[0]);
                    elem.m_nCount = uint.Parse(word[1]);
                    elem.m_nMatune = int.Parse(word[2]);
                    rewardItemList.Add(elem);
                }
            }
            return rewardItemList;
        }
    }

    public UInt32 f_TaskId;
    public string f_TaskName_old;
    public string f_ItemID;//订单需求物品
    public UInt32 f_TaskLevel; // 难度
    public string f_CurrencyReward;// 货币类奖励
    public string f_MaterialReward;// 材料类奖励
    public string f_TaskName
    {
        get
        {
            // f_TaskName_old is used as a localization key, so the name is looked up again on
            // every read.
            return Localization.Get(f_TaskName_old);
        }
    }
}
public class Config_t_home_order : ScriptableObject
{
    private Dictionary<uint, Item_t_home_order> m_configDic = null;

    public Dictionary<uint, Item_t_home_order> configDic
    {
        get
        {
            // Add throws ArgumentException on a repeated f_TaskId.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_home_order>();

                Item_t_home_order[] items = Array;
                for (int i = 0, imax = items.Length; i < imax; ++i)
                {
                    configDic.Add(items[i].f_TaskId, items[i]);
                }
            }

            return m_configDic;
        }
    }

    public Item_t_home_order GetConfig(UInt32 key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }

        return null;
    }

    public Item_t_home_order[] Array;

    public static Config_t_home_order Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static private void LoadFromBundle()
    {
        var loadItem = new Common.NormalAssetItem("data/t_home_order.u");
        loadItem.Load(delegate
        {
            Singleton = loadItem.AssetObj as Config_t_home_order;
            loadItem.Release();
        });
    }
}
