using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Loads the soap table into Singleton and indexes its rows by f_Files. The dictionary is built
/// from Array on the first read of configDic and reused afterwards. GetConfig returns null when no
/// row has the given value.
/// </summary>
public class Config_t_dance_company_soap : ScriptableObject
{
	public static Config_t_dance_company_soap Singleton { get; private set; }

	private Dictionary<uint, Item_t_dance_company_soap> m_configDic;
	public Item_t_dance_company_soap[] Array;

	public Dictionary<uint, Item_t_dance_company_soap> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dance_company_soap>();
				foreach ( Item_t_dance_company_soap t in Array )
				{
					// A repeated f_Files is overwritten silently; the last row wins.
					m_configDic[t.f_Files] = t;
				}
			}

			return m_configDic;
		}
	}

	public Item_t_dance_company_soap GetConfig(uint value)
	{
		return configDic.ContainsKey(value) ? configDic[value] : null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_dance_company_soap.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_dance_company_soap;
			item.Release();
		});
	}
}
