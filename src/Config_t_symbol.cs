/*
 * Holds the symbol table loaded from an asset bundle and returns rows by f_ID, or null for unknown
 * IDs. It uses a dictionary built from Array on first use. Singleton is set only when the
 * asynchronous load finishes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


/// 
/// config
/// 
//@CodeExpEnd

public class Config_t_symbol : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_symbol> m_configDic;

	public  Item_t_symbol[] Array;
    public Dictionary<uint, Item_t_symbol> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_symbol>();
                foreach(var value in Array)
                {
                    // Rows are assigned by key, so a repeated f_ID keeps the last row.
                    m_configDic[value.f_ID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_symbol GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static Config_t_symbol Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_symbol.u");
		loading.Load(() => 
		{
			
                // The as cast leaves Singleton null if the loaded asset is another type.
                Singleton = loading.AssetObj as Config_t_symbol;
                loading.Release();

					}
		);
	}
}
