/*
 * Loads the hot spring table into Singleton and keys each row by f_HotSpringLevel, so GetConfig
 * takes a level number. The map is built on first use from Array. A level with no row, including 0
 * if the table has none, yields null.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dance_company_hot_spring : ScriptableObject
{
    public static Config_t_dance_company_hot_spring Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_company_hot_spring> m_configDic;
    public Item_t_dance_company_hot_spring[] Array;
    
    public Dictionary<uint, Item_t_dance_company_hot_spring> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
                m_configDic = new Dictionary<uint, Item_t_dance_company_hot_spring>();
                foreach (Item_t_dance_company_hot_spring t in Array)
                {
                    // If two rows carry the same level, only the one later in Array is kept.
                    m_configDic[t.f_HotSpringLevel] = t;
                }
			}
			return m_configDic;
		}
	}

    public Item_t_dance_company_hot_spring GetConfig(uint level)
    {
        // ContainsKey guards the indexer, so a missing level gives null instead of
        // KeyNotFoundException.
        return configDic.ContainsKey(level) ? configDic[level] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_company_hot_spring.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_company_hot_spring;
            item.Release();
        });
    }
}
