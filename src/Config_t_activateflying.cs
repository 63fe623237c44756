/*
 * Loads the flying activation table keyed by f_ItemID and answers whether an item ID appears in
 * it. The lookup dictionary is built lazily from Array on first access and is marked
 * NonSerialized, so it is not stored with the asset.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class Config_t_activateflying : ScriptableObject
{

    [NonSerialized]
    Dictionary<uint, Item_t_activateflying> m_configDic;

    public static Config_t_activateflying Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activateflying> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activateflying>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_ItemID] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activateflying[] Array;


    public Item_t_activateflying GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    /// <summary>
    /// Returns true for any ID that has a row, whatever the row contains, which gives the same
    /// answer as GetConfig(key) != null.
    /// </summary>
    public bool IsFlightItem(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return true;
        }
        return false;
    }

    public static void Init()
    {        
        LoadFromBundle();
    }
    
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activateflying.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activateflying;
            tmp.Release();
        });

    }
}
