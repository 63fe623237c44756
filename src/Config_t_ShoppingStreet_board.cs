/*
 * Holds shopping-street board rows; each row's shop name and board text are resolved through
 * Localization from their _old keys on every read. Init fetches the table asset through
 * NormalAssetItem, and the load callback casts it into Singleton and releases the bundle.
 * configDic is filled from Array on first access and keyed by f_ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

[Serializable]

public class Item_t_ShoppingStreet_board
{
	public uint f_ID ;
	public string f_ShopName_old ;
	public string f_ShopName {
get{ return Localization.Get(f_ShopName_old);}
}
	public uint f_Sort ;
	public string f_BoardText_old ;
	public string f_BoardText {
get{ return Localization.Get(f_BoardText_old);}
}
}

public class Config_t_ShoppingStreet_board : ScriptableObject
{
    Dictionary<uint, Item_t_ShoppingStreet_board> m_configDic;

    /// <summary>
    /// Built only once, so rows added to Array afterwards are not indexed; for duplicate f_ID
    /// values the last row is kept.
    /// </summary>
    public Dictionary<uint, Item_t_ShoppingStreet_board> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_ShoppingStreet_board>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_ShoppingStreet_board GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
	public Item_t_ShoppingStreet_board[] Array = null;
    public static Config_t_ShoppingStreet_board Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_ShoppingStreet_board.u");
        // Singleton is assigned only inside this callback and stays null until it runs.
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_ShoppingStreet_board;
            bundle.Release();
        });
    }
}
