/*
 * Loads the dance company facilities table into Singleton and indexes it by f_Files. The map is
 * filled from Array on the first read of configDic and never rebuilt. GetConfig returns null for
 * an unknown key rather than throwing.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dance_company_facilities : ScriptableObject
{
    public static Config_t_dance_company_facilities Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_company_facilities> m_configDic;

    public Item_t_dance_company_facilities[] Array;
    
    public Dictionary<uint, Item_t_dance_company_facilities> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
                m_configDic = new Dictionary<uint, Item_t_dance_company_facilities>();
                foreach (Item_t_dance_company_facilities t in Array)
                {
                    // Indexer assignment lets a later row with the same f_Files replace the
                    // earlier one without an error.
                    m_configDic[t.f_Files] = t;
                }
			}
			return m_configDic;
		}
	}

    public Item_t_dance_company_facilities GetConfig(uint files)
    {
        // GetConfig's parameter is matched against f_Files, the key chosen in configDic.
        return configDic.ContainsKey(files) ? configDic[files] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_company_facilities.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_company_facilities;
            item.Release();
        });
    }
}
