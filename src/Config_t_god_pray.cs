/*
 * Looks up god prayer rows by f_PrayID and exposes the final row of Array. The dictionary is
 * refilled from Array every time configDic is read.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_god_pray : ScriptableObject
{
	private Dictionary<uint, Item_t_god_pray> m_configDic;

	public Dictionary<uint, Item_t_god_pray> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_god_pray>();
			}
			for (int i = 0, count = Array.Length; i < count; i++)
			{
				m_configDic[Array[i].f_PrayID] = Array[i];
			}
			return m_configDic;
		}
	}
	/// <summary>
	/// The argument is matched against f_PrayID.
	/// </summary>
	public Item_t_god_pray GetConfig(uint level)
	{
		if (configDic.ContainsKey(level))
		{
			return configDic[level];
		}
		return null;
	}
	public Item_t_god_pray GetLastItem()
	{
		// Takes the last element of Array; an empty array throws IndexOutOfRangeException.
		return Array[Array.Length - 1];
	}
	public Item_t_god_pray[] Array;

	public static Config_t_god_pray Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_god_pray.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_god_pray;
			config.Release();
		});
	}
}
