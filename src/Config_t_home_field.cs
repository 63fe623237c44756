/*
 * Holds the home-field table loaded from an asset bundle and indexes it lazily by f_FieldID on
 * first access, returning null from GetConfig for IDs not in the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//家园农田表
public class Config_t_home_field : ScriptableObject
{
    private Dictionary<uint, Item_t_home_field> m_configDic;
    public Item_t_home_field[] Array;

    public Dictionary<uint, Item_t_home_field> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_home_field>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_FieldID] = item;
                }
            }
            return m_configDic;
        }
    }
    
    public Item_t_home_field GetConfig(uint key)
    {
        return configDic.ContainsKey(key) ? configDic[key] : null;
    }

	//--------------
    public static Config_t_home_field Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        // The Load callback assigns Singleton through an as cast and then releases the asset item,
        // so Singleton stays null until the callback runs, or if the loaded object is not this
        // type.
        Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_home_field.u");
        asset.Load(() => { Singleton = asset.AssetObj as Config_t_home_field; asset.Release(); });
    }
}
