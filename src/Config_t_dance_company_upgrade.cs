/*
 * Loads the dance company upgrade table into Singleton and keys rows by f_BaseLevel. configDic is
 * built once from Array. GetConfig returns null for an unknown level. MaxBaseLavel is taken from
 * the row count rather than from the level values.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dance_company_upgrade : ScriptableObject
{
    public static Config_t_dance_company_upgrade Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_company_upgrade> m_configDic;
    public Item_t_dance_company_upgrade[] Array;
    
    public int MaxBaseLavel
    {
        // This counts rows, not the largest f_BaseLevel. For example, 10 rows give 10, which
        // matches the top level only if the levels run 1 to 10 with no gaps or repeats.
        get { return Array.Length; }
    }

    public Dictionary<uint, Item_t_dance_company_upgrade> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dance_company_upgrade>();
                foreach (Item_t_dance_company_upgrade t in Array)
                {
                    m_configDic[t.f_BaseLevel] = t;
                }
			}
			return m_configDic;
		}
	}

    public Item_t_dance_company_upgrade GetConfig(uint baseLv)
    {
        return configDic.ContainsKey(baseLv) ? configDic[baseLv] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_company_upgrade.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_company_upgrade;
            item.Release();
        });
    }
}
