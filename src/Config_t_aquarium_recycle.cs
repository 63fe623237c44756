/*
 * Loads fish recycle rows from "data/t_aquarium_recycle.u" into the static Singleton and indexes
 * them by f_FishID on the first configDic read. GetConfig returns null for a fish id with no row.
 * Reward parsing lives on the row, in GetRecycleItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_aquarium_recycle : ScriptableObject
{
    Dictionary<uint, Item_t_aquarium_recycle> m_configDic = null;
    public Item_t_aquarium_recycle[] Array;
    public Dictionary<uint, Item_t_aquarium_recycle> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_aquarium_recycle>();
                foreach (var config in Array)
                {
                    // A fish id listed twice keeps only its later row.
                    m_configDic[config.f_FishID] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_aquarium_recycle GetConfig(uint key)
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
        var config_Item = new Common.NormalAssetItem("data/t_aquarium_recycle.u");
        config_Item.Load(()
            =>
        {
            // Singleton reads null before this callback and after a failed cast.
            Singleton = config_Item.AssetObj as Config_t_aquarium_recycle;
            config_Item.Release();
        });
    }

    public static Config_t_aquarium_recycle Singleton { get; private set; }
}
