/*
 * Holds the quest condition table keyed by f_ItemId. ContainsKey and GetConfig are the lookups,
 * returning false or null for an unknown id. Singleton is only set when the asynchronous bundle
 * load started by Init completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_quest_condition : ScriptableObject
{


	private static Config_t_quest_condition instance;
	public static Config_t_quest_condition Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_quest_condition> m_configDic;
	public Item_t_quest_condition[] Array;
	public Dictionary<uint, Item_t_quest_condition> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_quest_condition>();
				for(int i = 0; i < Array.Length; ++i)
				{
					// The first row with a given f_ItemId is kept and later duplicates are
					// skipped, unlike the indexer assignment used by the other tables.
					if (!m_configDic.ContainsKey(Array[i].f_ItemId))
						m_configDic.Add(Array[i].f_ItemId,Array[i]);
				}
			}
			return m_configDic;
		}
	}

	public bool ContainsKey(uint itemId)
	{
		return configDic.ContainsKey(itemId);
	}

	public Item_t_quest_condition GetConfig(uint itemId)
	{
		if(!ContainsKey(itemId))
		{
			return null;
		}
		return configDic[itemId];
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_quest_condition.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_quest_condition;
			item.Release();
		});
	}
}
