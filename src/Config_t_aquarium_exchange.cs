/*
 * Loads aquarium exchange rows from "data/t_aquarium_exchange.u" into the static Singleton and
 * maps them by f_ExchangeID when configDic is first read. GetConfig returns the matching row or
 * null. Each row parses its own item and material strings, so this class only stores and finds
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_aquarium_exchange : ScriptableObject
{
    Dictionary<uint, Item_t_aquarium_exchange> m_configDic = null;
    public Item_t_aquarium_exchange[] Array;
    public Dictionary<uint, Item_t_aquarium_exchange> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_aquarium_exchange>();
                foreach (var config in Array)
                {
                    // If two rows share an f_ExchangeID, the one later in Array is kept.
                    m_configDic[config.f_ExchangeID] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_aquarium_exchange GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_aquarium_exchange.u");
        config_Item.Load(()
            =>
        {
            // Singleton remains null until this callback runs or if the cast fails.
            Singleton = config_Item.AssetObj as Config_t_aquarium_exchange;
            config_Item.Release();
        });
    }

    public static Config_t_aquarium_exchange Singleton { get; private set; }
}
