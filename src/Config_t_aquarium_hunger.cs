/*
 * Loads fish hunger rows from "data/t_aquarium_hunger.u" into the static Singleton, keyed by the
 * hunger value. For example, GetConfig(3) returns the row whose f_Fish_Hunger is 3, or null if
 * there is none. The lookup is built from Array only once, on first access.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_aquarium_hunger : ScriptableObject
{
    Dictionary<uint, Item_t_aquarium_hunger> m_configDic = null;
    public Item_t_aquarium_hunger[] Array;
    public Dictionary<uint, Item_t_aquarium_hunger> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_aquarium_hunger>();
                foreach (var config in Array)
                {
                    // Equal hunger values overwrite each other, so the last such row wins.
                    m_configDic[config.f_Fish_Hunger] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_aquarium_hunger GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_aquarium_hunger.u");
        config_Item.Load(()
            =>
        {
            // A failed cast or a pending load leaves Singleton null.
            Singleton = config_Item.AssetObj as Config_t_aquarium_hunger;
            config_Item.Release();
        });
    }

    public static Config_t_aquarium_hunger Singleton { get; private set; }
}
