/*
 * Loads travel photo rows from "data/t_baby_travel_photo.u" into the static Singleton and maps
 * them by f_PhotoID when configDic is first read. GetConfig gives null for a photo id with no row.
 * The map is built once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_baby_travel_photo : ScriptableObject
{
    Dictionary<uint, Item_t_baby_travel_photo> m_configDic = null;
    public Item_t_baby_travel_photo[] Array;
    public Dictionary<uint, Item_t_baby_travel_photo> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_baby_travel_photo>();
                foreach (var config in Array)
                {
                    // A repeated f_PhotoID overwrites the earlier entry.
                    m_configDic[config.f_PhotoID] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_baby_travel_photo GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_baby_travel_photo.u");
        config_Item.Load(()
            =>
        {
            // Singleton is null until this callback assigns it, and stays null if the cast fails.
            Singleton = config_Item.AssetObj as Config_t_baby_travel_photo;
            config_Item.Release();
        });
    }

    public static Config_t_baby_travel_photo Singleton { get; private set; }
}
