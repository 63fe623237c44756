using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Loads the stage table into Singleton and keys its rows by f_StageLevel. The map is built on
/// first read. Unlike the sibling tables, it uses Add, so the table must not repeat a level.
/// </summary>
public class Config_t_dance_company_stage : ScriptableObject
{
    public static Config_t_dance_company_stage Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_company_stage> m_configDic;
	public Item_t_dance_company_stage[] Array;

	public Dictionary<uint, Item_t_dance_company_stage> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dance_company_stage>();
				foreach ( Item_t_dance_company_stage t in Array )
				{
					// Add throws ArgumentException on a duplicate f_StageLevel. Because
					// m_configDic is already assigned, the partly filled map stays, and later
					// reads return it without rebuilding.
					m_configDic.Add( t.f_StageLevel, t );
				}
			}

			return m_configDic;
		}
	}
	
    public Item_t_dance_company_stage GetConfig(uint lv)
    {
        return configDic.ContainsKey(lv) ? configDic[lv] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_company_stage.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_company_stage;
            item.Release();
        });
    }
}
