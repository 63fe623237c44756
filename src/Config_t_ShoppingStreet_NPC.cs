/*
 * Holds shopping-street NPC chat rows in a ScriptableObject table, indexed by f_ID in a dictionary
 * built lazily from Array. Init starts the bundle load, whose callback sets Singleton (null if the
 * asset is another type) and releases the bundle. f_Chat resolves f_Chat_old through Localization
 * on each read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

[Serializable]

public class Item_t_ShoppingStreet_NPC
{
	public uint f_ID ;
	public string f_ChatType ;
	public string f_Chat_old ;
	public string f_Chat {
get{ return Localization.Get(f_Chat_old);}
}
}

public class Config_t_ShoppingStreet_NPC : ScriptableObject
{
    Dictionary<uint, Item_t_ShoppingStreet_NPC> m_configDic;

    /// <summary>
    /// A later row with a duplicate f_ID overwrites the earlier one.
    /// </summary>
    public Dictionary<uint, Item_t_ShoppingStreet_NPC> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_ShoppingStreet_NPC>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Returns null when the key is absent.
    /// </summary>
    public Item_t_ShoppingStreet_NPC GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
	public Item_t_ShoppingStreet_NPC[] Array = null;
    public static Config_t_ShoppingStreet_NPC Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_ShoppingStreet_NPC.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_ShoppingStreet_NPC;
            bundle.Release();
        });
    }
}
