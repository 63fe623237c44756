/*
 * Indexes footprint rows by f_ItemID and answers suit questions by matching a group ID against
 * each row's male or female group. Lookups by item ID use the cached dictionary, while group
 * lookups scan Array directly. Singleton is filled when the asset load started by Init calls back.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_footprint : ScriptableObject
{
	private Dictionary<uint, Item_t_footprint> m_configDic;

	public Dictionary<uint, Item_t_footprint> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_footprint>();
				Item_t_footprint[] array = Array;
				foreach (Item_t_footprint item_t_footprint in array)
				{
					m_configDic[item_t_footprint.f_ItemID] = item_t_footprint;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_footprint GetConfig(uint id)
	{
		if (configDic.ContainsKey(id))
		{
			return configDic[id];
		}
		return null;
	}

	public bool GetIsSuit(uint suitId)
	{
		// Linear scan over every row; true as soon as either gender's group equals suitId.
		foreach (var v in configDic)
		{
			if (v.Value.f_Group_Male == suitId || v.Value.f_Group_Female == suitId)
			{
				return true;
			}
		}
		return false;
	}

	// 住装替换 通过皮肤组找效果
	public Item_t_footprint SuitByGroup(uint groupId, bool isboy)
	{
		// A group ID of 0 is treated as no group and never matched.
		if (groupId == 0)
		{
			return null;
		}
		// The first row in Array order that matches wins. With isboy false, only f_Group_Female is
		// tested. With isboy true, a row whose female group matches can still be returned before a
		// later row whose male group matches.
		for (int i = 0; i < Array.Length; i++)
		{
			if (isboy && Array[i].f_Group_Male == groupId)
			{
				return Array[i];
			}
			
			// 女款和不穿的时候效果一样
			if (Array[i].f_Group_Female == groupId)
			{
				return Array[i];
			}
		}
		return null;
	}
	

	public Item_t_footprint[] Array;

	public static Config_t_footprint Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_footprint.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_footprint;
			config.Release();
		});
	}
}
