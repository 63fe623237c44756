/*
 * Holds the purchase times table loaded from an asset bundle and looks rows up by
 * f_PurchaseTimesID, returning null for an unknown id. Singleton is set only inside the load
 * callback started by Init, so it is null until that load finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_purchase_times : ScriptableObject
{


	private static Config_t_purchase_times instance;
	public static Config_t_purchase_times Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_purchase_times> m_configDic;
	public Item_t_purchase_times[] Array;
	public Dictionary<uint, Item_t_purchase_times> configDic
	{
		get
		{
			// The dictionary is built from Array once, and when two rows share an id the later row
			// wins.
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_purchase_times>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_purchase_times element = Array[i];
					m_configDic[element.f_PurchaseTimesID] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_purchase_times GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_purchase_times.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_purchase_times;
			item.Release();
		});
	}
}
