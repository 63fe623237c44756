/*
 * Holds the rank time table keyed by f_RankTimeID and can also find a row by its f_RanType field.
 * Singleton is set only in the callback of the bundle load started by Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_ranktime : ScriptableObject
{


	private static Config_t_ranktime instance;
	public static Config_t_ranktime Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_ranktime> m_configDic;
	public Item_t_ranktime[] Array;
	public Dictionary<uint, Item_t_ranktime> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_ranktime>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_ranktime element = Array[i];
					m_configDic[element.f_RankTimeID] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_ranktime GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public Item_t_ranktime GetConfigByRankType(uint rankType)
	{
		// A linear scan over configDic that returns the first row whose f_RanType matches, in
		// dictionary enumeration order, or null when none matches.
		foreach (KeyValuePair<uint, Item_t_ranktime> item in configDic)
		{
			if(rankType == item.Value.f_RanType)
			{
				return item.Value;
			}
		}
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_ranktime.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_ranktime;
			item.Release();
		});
	}
}
