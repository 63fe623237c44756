using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Starlight-theatre themes, keyed by f_ThemeID.
/// </summary>
public class Config_t_perform_theme : ScriptableObject
{
	private static Config_t_perform_theme instance;
	public static Config_t_perform_theme Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_perform_theme> m_configDic;
	public Item_t_perform_theme[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_ThemeID replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_perform_theme> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_perform_theme>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_perform_theme element = Array[i];
						m_configDic[element.f_ThemeID] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_perform_theme GetConfig(uint key)
	{
		Item_t_perform_theme item;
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
		NormalAssetItem item = new NormalAssetItem("data/t_perform_theme.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_perform_theme;
			item.Release();
		});
	}
}
