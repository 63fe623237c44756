/*
 * Loads the activity-value table keyed by f_VctiveValue and reports the largest such value. As
 * with the other tables, Singleton becomes non-null only once the asynchronous bundle load calls
 * back.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class Config_t_active : ScriptableObject
{

    Dictionary<uint, Item_t_active> m_configDic;
    uint m_MaxActiveValue;

    public static Config_t_active Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_active> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_active>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_VctiveValue] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_active[] Array;


    public Item_t_active GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
    public uint MaxActiveValue()
    {
        // 0 doubles as the not-yet-computed marker, so the result is cached after the first call
        // but recomputed on every call when the table is empty or all values are 0. For example,
        // rows 20, 60 and 100 give 100, and later calls return it without scanning.
        if(m_MaxActiveValue == 0)
        {
            foreach (var item in configDic.Values)
            {
                if(item.f_VctiveValue> m_MaxActiveValue)
                {
                    m_MaxActiveValue = item.f_VctiveValue;
                }
            }
        }
        return m_MaxActiveValue;
    }
    public static void Init()
    {        
        LoadFromBundle();
    }
    
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_active.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_active;
            tmp.Release();
        });

    }
}
