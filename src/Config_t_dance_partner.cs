/*
 * Loads the dance partner table into Singleton and looks up rows by f_Index. ConfigDic fills its
 * map from Array on first access. GetConfig uses TryGetValue, so an unknown ID yields the default
 * value of the row type instead of an exception.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dance_partner : ScriptableObject
{
    public static Config_t_dance_partner Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_partner> m_configDic;
    public Item_t_dance_partner[] Array;
    public Dictionary<uint, Item_t_dance_partner> ConfigDic
    {
        get
        {            
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_dance_partner>();
                // An index loop over Array; a repeated f_Index keeps the later element.
                for (var i = 0; i < Array.Length; i++)                
                    m_configDic[Array[i].f_Index] = Array[i];
            }

            return m_configDic;
        }
    }

    public Item_t_dance_partner GetConfig(uint id)
    {
        Item_t_dance_partner item;
        // On a miss, TryGetValue sets item to its default, and that value is returned unchanged.
        ConfigDic.TryGetValue(id, out item);
        return item;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_partner.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_partner;
            item.Release();
        });
    }
}
