/*
 * Loads awakened suit rows from "data/t_awaken_suit.u" into the static Singleton and maps them by
 * f_SuitID on the first read of configDic. GetConfig returns null for an unknown suit. Each row
 * derives its own part list through ClothTypes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_awaken_suit : ScriptableObject
{
    Dictionary<uint, Item_t_awaken_suit> m_configDic = null;
    public Item_t_awaken_suit[] Array;
    public Dictionary<uint, Item_t_awaken_suit> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_awaken_suit>();
                foreach (var config in Array)
                {
                    // A repeated f_SuitID overwrites the earlier row.
                    m_configDic[config.f_SuitID] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_awaken_suit GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_awaken_suit.u");
        config_Item.Load(()
            =>
        {
            // Singleton stays null if the asset is not this type.
            Singleton = config_Item.AssetObj as Config_t_awaken_suit;
            config_Item.Release();
        });
    }

    public static Config_t_awaken_suit Singleton { get; private set; }
}
