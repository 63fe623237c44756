/*
 * Indexes spirit catch drop rows by f_CatchDropID in a lazily built dictionary, and loads the
 * table asset into Singleton from a bundle callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
   
public class Config_t_spirit_catch_drop : ScriptableObject
{
    Dictionary<uint, Item_t_spirit_catch_drop> m_configDic;

    /// <summary>
    /// Built once, so Array must already be populated; for a duplicate f_CatchDropID the last row
    /// is kept.
    /// </summary>
    public Dictionary<uint, Item_t_spirit_catch_drop> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_catch_drop>();
                foreach (Item_t_spirit_catch_drop item in Array)
                {
                    m_configDic[item.f_CatchDropID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_spirit_catch_drop GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
	public Item_t_spirit_catch_drop[] Array = null;
    public static Config_t_spirit_catch_drop Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_spirit_catch_drop.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_spirit_catch_drop;
            bundle.Release();
        });
    }
}
