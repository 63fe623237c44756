/*
 * Holds the sticker details table loaded from an asset bundle. GetConfig returns one row per group
 * ID from a dictionary built on first access, while GetMaxNum counts every row of a group by
 * scanning Array.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


/// 
/// config
/// 
//@CodeExpEnd

public class Config_t_sticker_details : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_sticker_details> m_configDic;
    public Dictionary<uint, Item_t_sticker_details> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_sticker_details>();
                foreach (var value in Array)
                {
                    // Rows sharing a group ID overwrite each other: with three rows in group 5,
                    // GetConfig(5) returns the last of them while GetMaxNum(5) returns 3.
                    m_configDic[value.f_GroupID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_sticker_details GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    public ushort GetMaxNum(uint key)
    {
        ushort num = 0;
        // Counts across the whole Array, independent of configDic.
        foreach (var item in Array)
        {
            if (item.f_GroupID == key)
                num++;
        }
        return num;
	}

	public  Item_t_sticker_details[] Array;


    public static Config_t_sticker_details Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_sticker_details.u");
		loading.Load(() => 
		{
			
                Singleton = loading.AssetObj as Config_t_sticker_details;
                loading.Release();

					}
		);
	}
}
