using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Party-island mini games, keyed by f_GameId.
/// </summary>
public class Config_t_partyisland_game : ScriptableObject
{
	private static Config_t_partyisland_game instance;
	public static Config_t_partyisland_game Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_partyisland_game> m_configDic;
	public Item_t_partyisland_game[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_GameId replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_partyisland_game> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_partyisland_game>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_partyisland_game element = Array[i];
						m_configDic[element.f_GameId] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_partyisland_game GetConfig(uint key)
	{
		Item_t_partyisland_game item;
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
		NormalAssetItem item = new NormalAssetItem("data/t_partyisland_game.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_partyisland_game;
			item.Release();
		});
	}
}
