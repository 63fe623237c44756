/*
 * Loads aquarium capacity rows from "data/t_aquarium_capacity.u" into the static Singleton. They
 * are looked up by the capacity value itself: GetConfig(20) returns the row whose
 * f_Capacity_After_Expansion is 20, or null if none. The dictionary is built once from Array on
 * first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_aquarium_capacity : ScriptableObject
{
    Dictionary<uint, Item_t_aquarium_capacity> m_configDic = null;
    public Item_t_aquarium_capacity[] Array;
    public Dictionary<uint, Item_t_aquarium_capacity> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_aquarium_capacity>();
                foreach (var config in Array)
                {
                    // The key is the capacity figure, not a row id, so two rows with equal
                    // capacity collapse into the later one.
                    m_configDic[config.f_Capacity_After_Expansion] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_aquarium_capacity GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_aquarium_capacity.u");
        config_Item.Load(()
            =>
        {
            // Singleton is set only here, so it reads null before the load finishes.
            Singleton = config_Item.AssetObj as Config_t_aquarium_capacity;
            config_Item.Release();
        });
    }

    public static Config_t_aquarium_capacity Singleton { get; private set; }
}
