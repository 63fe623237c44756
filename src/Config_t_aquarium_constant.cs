/*
 * Loads aquarium constant rows from "data/t_aquarium_constant.u" into the static Singleton and
 * indexes them by f_Index on the first read of configDic. GetConfig answers null for an index with
 * no row. The dictionary is never rebuilt, so later changes to Array are not reflected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_aquarium_constant : ScriptableObject
{
    Dictionary<uint, Item_t_aquarium_constant> m_configDic = null;
    public Item_t_aquarium_constant[] Array;
    public Dictionary<uint, Item_t_aquarium_constant> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_aquarium_constant>();
                foreach (var config in Array)
                {
                    // Indexer assignment lets a repeated f_Index keep the later row.
                    m_configDic[config.f_Index] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_aquarium_constant GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_aquarium_constant.u");
        config_Item.Load(()
            =>
        {
            // The as cast yields null for an asset of another type.
            Singleton = config_Item.AssetObj as Config_t_aquarium_constant;
            config_Item.Release();
        });
    }

    public static Config_t_aquarium_constant Singleton { get; private set; }
}
