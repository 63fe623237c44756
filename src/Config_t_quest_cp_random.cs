/*
 * Holds the quest cp random table keyed by f_Quality, so there is at most one row per quality, and
 * GetConfig returns null for a quality that is not present. Singleton is filled only once the
 * bundle load started by Init calls back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_quest_cp_random : ScriptableObject
{


	private static Config_t_quest_cp_random instance;
	public static Config_t_quest_cp_random Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_quest_cp_random> m_configDic;
	public Item_t_quest_cp_random[] Array;
	public Dictionary<uint, Item_t_quest_cp_random> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_quest_cp_random>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_quest_cp_random element = Array[i];
					// When several rows share a quality, the last one in Array is the one kept.
					m_configDic[element.f_Quality] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_quest_cp_random GetConfig(uint quality)
	{
		if(configDic.ContainsKey(quality))
		{
			return configDic[quality];
		}
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_quest_cp_random.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_quest_cp_random;
			item.Release();
		});
	}
}
