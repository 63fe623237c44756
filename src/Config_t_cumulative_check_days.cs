/*
 * Loads the t_cumulative_check_days table into Singleton and looks up its rows by
 * f_Cumulative_signed. The map is built from Array on the first read of configDic and reused after
 * that. GetConfig returns null for a key with no row.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_cumulative_check_days:ScriptableObject
{
    public static Config_t_cumulative_check_days Singleton { get; private set; }
    
    private Dictionary<uint, Item_t_cumulative_check_days> m_configDic;

    public Item_t_cumulative_check_days[] Array;
    
    public Dictionary<uint, Item_t_cumulative_check_days> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
                m_configDic = new Dictionary<uint, Item_t_cumulative_check_days>();
                foreach (Item_t_cumulative_check_days t in Array)
                    m_configDic[t.f_Cumulative_signed] = t;
			}
			return m_configDic;
		}
	}

    public Item_t_cumulative_check_days GetConfig(uint key)
    {
        return configDic.ContainsKey(key) ? configDic[key] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_cumulative_check_days.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_cumulative_check_days;
            item.Release();
        });
    }
}
