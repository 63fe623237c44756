/*
 * Looks up god rows by f_GodID and derives stage information from each row's f_SacrificeStageID
 * list. It also treats the last element of Array as the final god. Singleton is set once the asset
 * load started by Init calls back.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_god : ScriptableObject
{
	private Dictionary<uint, Item_t_god> m_configDic;

	public Dictionary<uint, Item_t_god> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_god>();
			}
			// This loop runs on every access, not only the first, rewriting all rows into the same
			// dictionary.
			for (int i = 0, count = Array.Length; i < count; i++)
			{
				m_configDic[Array[i].f_GodID] = Array[i];
			}
			return m_configDic;
		}
	}
	public Item_t_god GetConfig(uint godId)
	{
		if (configDic.ContainsKey(godId))
		{
			return configDic[godId];
		}
		return null;
	}

	// 获取最终神明
	public Item_t_god GetLastGod()
	{
		// "Last god" means the last row in Array order.
		if (Array != null && Array.Length > 0)
		{
			return Array[Array.Length - 1];
		}
		return null;
	}

	// 检查指定神明是否是最后神明
	public bool CheckIsLastGod(uint godId)
	{
		Item_t_god god = GetLastGod();
		if (god != null)
		{
			return god.f_GodID.Equals(godId);
		}
		return false;
	}
	public int GetStageCountByGodId(uint godId)
	{
		Item_t_god config = GetConfig(godId);
		if (config != null)
		{
			uint[] stageIDs = GameHelper.ParseUIntArray(config.f_SacrificeStageID);
			// A null parse result is reported as zero stages.
			if (stageIDs != null)
			{
				return stageIDs.Length;
			}
		}
		return 0;
	}
	// 获取神明战力等级
	public string GetBossDegree(uint godId, uint stageId)
	{
		Item_t_god config = GetConfig(godId);
		if (config != null)
		{
			
			// index counts positions up to and including the match. With four stages and stageId
			// second, index is 2 and the result is 2/4, shown as "50%" because the "0%" format
			// multiplies by 100. If there is no match, index equals count, giving "100%".
			int index = 0;
			uint[] stageIDs = GameHelper.ParseUIntArray(config.f_SacrificeStageID);
			int count = stageIDs.Length;
			for (int i = 0; i < count;i ++)
			{
				index++;
				if (stageIDs[i].Equals(stageId))
				{
					break;
				}
			}	
			return (1.0 * index / count).ToString("0%");
		}
		return "";
	}

	// 获取阶ID的索引值
	public int GetStageIndex(uint godId, uint stageId)
	{
		Item_t_god config = GetConfig(godId);
		if (config != null)
		{
			// Zero-based position of stageId; with stages [5,6,7] and stageId 6, the result is 1.
			// If no stage matches, it returns count.
			int index = 0;
			uint[] stageIDs = GameHelper.ParseUIntArray(config.f_SacrificeStageID);
			int count = stageIDs.Length;
			for (int i = 0; i < count; i++)
			{
				if (stageIDs[i].Equals(stageId))
				{
					break;
				}
				index++;
			}
			return index;
		}
		return 0;
	}
	public Item_t_god[] Array;

	public static Config_t_god Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_god.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_god;
			config.Release();
		});
	}
}
