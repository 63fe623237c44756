/*
 * Holds the quest encounter table keyed by f_ID, and GetConfig returns null for an unknown id.
 * Init begins the bundle load, and Singleton is null until the load callback stores the loaded
 * asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_quest_encounter : ScriptableObject
{


	private static Config_t_quest_encounter instance;
	public static Config_t_quest_encounter Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_quest_encounter> m_configDic;
	public Item_t_quest_encounter[] Array;
	public Dictionary<uint, Item_t_quest_encounter> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_quest_encounter>();
				// The dictionary is built once from Array on first access, and a duplicate f_ID
				// overwrites the earlier row.
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_quest_encounter element = Array[i];
					m_configDic[element.f_ID] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_quest_encounter GetConfig(uint id)
	{
		if(configDic.ContainsKey(id))
		{
			return configDic[id];
		}
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_quest_encounter.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_quest_encounter;
			item.Release();
		});
	}
}
