/*
 * Indexes spirit exchange rows by f_ExchangeId through a dictionary built lazily from Array. The
 * table asset is loaded into Singleton in a bundle load callback that then releases the bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
 
 
public class Config_t_spirit_exchange : ScriptableObject
{
    Dictionary<uint, Item_t_spirit_exchange> m_configDic;

    public Dictionary<uint, Item_t_spirit_exchange> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_exchange>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_ExchangeId] = item;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Returns null for an unknown exchange ID; the first call builds configDic.
    /// </summary>
    public Item_t_spirit_exchange GetConfig(uint exchangeId)
    {
        if (configDic.ContainsKey(exchangeId))
        {
            return configDic[exchangeId];
        }
        return null;
    }
    
	public Item_t_spirit_exchange[] Array = null;
    public static Config_t_spirit_exchange Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_spirit_exchange.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_spirit_exchange;
            bundle.Release();
        });
    }
}
