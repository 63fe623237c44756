/*
 * Holds the sticker table loaded from an asset bundle and returns the row for a group ID through a
 * dictionary built from Array on first use. Init only starts the load, and its callback sets
 * Singleton later.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


/// 
/// config
/// 
//@CodeExpEnd

public class Config_t_sticker : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_sticker> m_configDic;
	public  Item_t_sticker[] Array;
    public Dictionary<uint, Item_t_sticker> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_sticker>();
                foreach(var value in Array)
                {
                    // Rows are keyed by f_GroupID with assignment, so when several rows share a
                    // group only the last one can be reached here.
                    m_configDic[value.f_GroupID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_sticker GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static Config_t_sticker Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_sticker.u");
		loading.Load(() => 
		{
			
                Singleton = loading.AssetObj as Config_t_sticker;
                loading.Release();

					}
		);
	}
}
