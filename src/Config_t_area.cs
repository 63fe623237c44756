/*
 * Loads area rows from "data/t_area.u" into the static Singleton and keys them by f_AreaId in a
 * private dictionary built on first use. Both GetConfig and IsShow go through that dictionary, so
 * either call triggers the build.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_area : ScriptableObject
{
    Dictionary<uint, Item_t_area> m_configDic = null;

    public Item_t_area[] Array;

    Dictionary<uint, Item_t_area> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_area>();
                foreach (Item_t_area config in Array)
                {
                    // f_AreaId is a byte on the row and widens to the uint key; a repeated id
                    // keeps the later row.
                    m_configDic[config.f_AreaId] = config;
                }
            }

            return m_configDic;
        }
    }

    /// <summary>
    /// Returns null for an unknown area.
    /// </summary>
    public Item_t_area GetConfig(uint areaId)
    {
        Item_t_area config;
        if (configDic != null && configDic.TryGetValue(areaId, out config))
            return config;
        return null;
    }

    public bool IsShow()
    {
        // Returns true as soon as at least one row is loaded, with no other condition.
        return configDic.Count > 0;//入口直接开启
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_area.u");
        config_Item.Load(()
            =>
        {
            Singleton = config_Item.AssetObj as Config_t_area;
            config_Item.Release();
        });
    }

    public static Config_t_area Singleton { get; private set; }
}
