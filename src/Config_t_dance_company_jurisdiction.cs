using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Loads the jurisdiction table into Singleton and looks up rows by f_PositionType. configDic is
/// filled from Array once, on first read. GetConfig's positionID is compared against
/// f_PositionType, and a value with no row returns null.
/// </summary>
public class Config_t_dance_company_jurisdiction : ScriptableObject
{
    public static Config_t_dance_company_jurisdiction Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_company_jurisdiction> m_configDic;
    public Item_t_dance_company_jurisdiction[] Array;
    public Dictionary<uint, Item_t_dance_company_jurisdiction> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dance_company_jurisdiction>();
				foreach ( var t in Array )
				{
					// Duplicate f_PositionType values collapse to the last row in Array.
					m_configDic[t.f_PositionType] = t;
				}
			}
			return m_configDic;
		}
	}

    public Item_t_dance_company_jurisdiction GetConfig(uint positionID)
    {
        // The ContainsKey check turns an absent key into a null result.
        return configDic.ContainsKey(positionID)? configDic[positionID] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_company_jurisdiction.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_company_jurisdiction;
            item.Release();
        });
    }
}
