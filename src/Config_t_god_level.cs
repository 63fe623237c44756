/*
 * Looks up god level rows by f_GodLevel and converts an accumulated experience amount into a
 * level. It walks Array in order for this. The lookup dictionary is refilled from Array on each
 * access.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_god_level : ScriptableObject
{
	private Dictionary<uint, Item_t_god_level> m_configDic;

	public Dictionary<uint, Item_t_god_level> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_god_level>();
			}
			for (int i = 0, count = Array.Length; i < count; i++)
			{
				m_configDic[Array[i].f_GodLevel] = Array[i];
			}
			return m_configDic;
		}
	}
	public Item_t_god_level GetConfig(uint level)
	{
		if (configDic.ContainsKey(level))
		{
			return configDic[level];
		}
		return null;
	}
	
	// 获取神力对应等级
	public ushort GetLevelByExp(uint exp)
	{
		// Assumes Array is sorted by ascending f_GodExp. It keeps the level of the last row whose
		// threshold is at most exp. With thresholds 0, 100, 300 for levels 1, 2, 3, exp 150 gives
		// 2. An exp below the first threshold returns 0.
		ushort level = 0;
		for (int i = 0, count = Array.Length; i < count; i++)
		{
			if (exp < Array[i].f_GodExp)
			{
				break;
			}
			else
			{
				level = (ushort)Array[i].f_GodLevel;
			}
		}
		return level;
	}
	public Item_t_god_level[] Array;

	public static Config_t_god_level Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_god_level.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_god_level;
			config.Release();
		});
	}
}
