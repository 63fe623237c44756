/*
 * Indexes god ranking reward rows by f_RankIndex. The dictionary is built once on first access,
 * and Singleton is set when the asset load started by Init calls back.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_god_rank_reward : ScriptableObject
{
	private Dictionary<uint, Item_t_god_rank_reward> m_configDic;

	public Dictionary<uint, Item_t_god_rank_reward> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_god_rank_reward>();
				Item_t_god_rank_reward[] array = Array;
				foreach (Item_t_god_rank_reward item_t_god_rank_reward in array)
				{
					// A repeated f_RankIndex keeps the later row.
					m_configDic[item_t_god_rank_reward.f_RankIndex] = item_t_god_rank_reward;
				}
			}
			return m_configDic;
		}
	}

	/// <summary>
	/// activeValue is compared with f_RankIndex; an unknown value returns null.
	/// </summary>
	public Item_t_god_rank_reward GetConfig(uint activeValue)
	{
		if (configDic.ContainsKey(activeValue))
		{
			return configDic[activeValue];
		}
		return null;
	}
	public Item_t_god_rank_reward[] Array;

	public static Config_t_god_rank_reward Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_god_rank_reward.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_god_rank_reward;
			config.Release();
		});
	}
}
