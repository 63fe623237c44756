/*
 * Looks up god sacrifice rows by f_StageID. Every read of configDic refills the dictionary from
 * Array, and Singleton is set in the load callback.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_god_sacrifice : ScriptableObject
{
	private Dictionary<uint, Item_t_god_sacrifice> m_configDic;

	public Dictionary<uint, Item_t_god_sacrifice> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_god_sacrifice>();
			}
			for (int i = 0, count = Array.Length; i < count; i++)
			{
				// Later rows with the same f_StageID overwrite earlier ones.
				m_configDic[Array[i].f_StageID] = Array[i];
			}
			return m_configDic;
		}
	}
	/// <summary>
	/// The argument is matched against f_StageID; null means no such stage.
	/// </summary>
	public Item_t_god_sacrifice GetConfig(uint level)
	{
		if (configDic.ContainsKey(level))
		{
			return configDic[level];
		}
		return null;
	}
	public Item_t_god_sacrifice[] Array;

	public static Config_t_god_sacrifice Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_god_sacrifice.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_god_sacrifice;
			config.Release();
		});
	}
}
