/*
 * Loads the level table from its bundle into Singleton and looks rows up by f_Level through a
 * dictionary built from Array on first access.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using HybridCLR;
using UnityEngine.UI;

/// <summary>
/// 星愿等级
/// </summary>
public class Config_t_activity_starlight_level : ScriptableObject
{

    Dictionary<uint, Item_t_activity_starlight_level> m_configDic;

    public static Config_t_activity_starlight_level Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_starlight_level> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_starlight_level>();
                foreach (var item in Array)
                {
                    // Each level maps to one row; if two rows share a level, the later one wins.
                    m_configDic[item.f_Level] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_starlight_level[] Array;


    /// <summary>
    /// Returns null for a level with no row, for example a level above every f_Level in Array.
    /// </summary>
    public Item_t_activity_starlight_level GetConfig(uint key)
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
        var tmp = new NormalAssetItem("data/t_activity_starlight_level.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_starlight_level;
            tmp.Release();
        });
    }
}
