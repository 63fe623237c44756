/*
 * Loads the welfare egg table keyed by f_Index and lists the distinct item IDs the rows refer to.
 * Lookups and the ID list both read configDic, which is built once from Array on first access.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using JallaRa;

public class Config_t_activity_welfare_egg : ScriptableObject
{

    Dictionary<uint, Item_t_activity_welfare_egg> m_configDic;

    public static Config_t_activity_welfare_egg Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_welfare_egg> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_welfare_egg>();
                foreach (var item in Array)
                {
                    // A repeated f_Index keeps only the last row.
                    m_configDic[item.f_Index] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_welfare_egg[] Array;


    public Item_t_activity_welfare_egg GetConfig(uint id)
    {
        if (!configDic.ContainsKey(id))
        {
            return null;
        }
        return configDic[id];
    }

    public List<uint> GetEggItemIds()
    {
        List<uint> ids = new List<uint>();
        foreach (var item in configDic)
        {
            // Duplicates are skipped, so rows with item IDs 5, 7, 5 give 5, 7, in the order the
            // dictionary enumerates them. A new list is built on every call.
            if (!ids.Contains(item.Value.f_ItemID))
            {
                ids.Add(item.Value.f_ItemID);
            }
        }
        return ids;
    }

    public static void Init()
    {
        LoadFromBundle();
    }
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activity_welfare_egg.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_welfare_egg;
            tmp.Release();
        });
    }
}
