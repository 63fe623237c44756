/*
 * Loads travel handbook rows from "data/t_baby_travel_handbook.u" into the static Singleton,
 * indexed by f_ItemID on the first read of configDic. GetConfig returns the row for an item id, or
 * null. Later edits to Array do not reach the built dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_baby_travel_handbook : ScriptableObject
{
    Dictionary<uint, Item_t_baby_travel_handbook> m_configDic = null;
    public Item_t_baby_travel_handbook[] Array;
    public Dictionary<uint, Item_t_baby_travel_handbook> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_baby_travel_handbook>();
                foreach (var config in Array)
                {
                    // An item id listed twice keeps only its later row.
                    m_configDic[config.f_ItemID] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_baby_travel_handbook GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_baby_travel_handbook.u");
        config_Item.Load(()
            =>
        {
            // Singleton remains null if this cast fails.
            Singleton = config_Item.AssetObj as Config_t_baby_travel_handbook;
            config_Item.Release();
        });
    }

    public static Config_t_baby_travel_handbook Singleton { get; private set; }
}
