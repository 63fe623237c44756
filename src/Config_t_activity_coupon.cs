/*
 * Loads the coupon table keyed by f_ItemID and returns the row for an item ID, or null when the
 * item has none. The dictionary is NonSerialized and is built lazily from Array on the first read
 * of configDic.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

//代金券配置
public class Config_t_activity_coupon : ScriptableObject
{

    [NonSerialized]
    Dictionary<uint, Item_t_activity_coupon> m_configDic;

    public static Config_t_activity_coupon Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_coupon> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_coupon>();
                foreach (var item in Array)
                {
                    // A repeated f_ItemID keeps only the last row in Array.
                    m_configDic[item.f_ItemID] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_coupon[] Array;


    public Item_t_activity_coupon GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        // The asset object is cast with as, so a failed cast leaves Singleton null rather than
        // throwing.
        var tmp = new NormalAssetItem("data/t_activity_coupon.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_coupon;
            tmp.Release();
        });

    }
}
