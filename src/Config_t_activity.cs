using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Activities, keyed by f_ID.
/// </summary>
public class Config_t_activity : ScriptableObject
{
	private static Config_t_activity instance;
	public static Config_t_activity Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_activity> m_configDic;
	public Item_t_activity[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_ID replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_activity> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_activity>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_activity element = Array[i];
						m_configDic[element.f_ID] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_activity GetConfig(uint key)
	{
		Item_t_activity item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_activity.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_activity;
			item.Release();
		});
	}
}
