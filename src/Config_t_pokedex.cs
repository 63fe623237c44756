using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Pokedex (collection) suits, keyed by f_PokedexID.
/// </summary>
public class Config_t_pokedex : ScriptableObject
{
	private static Config_t_pokedex instance;
	public static Config_t_pokedex Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_pokedex> m_configDic;
	public Item_t_pokedex[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_PokedexID replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_pokedex> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_pokedex>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_pokedex element = Array[i];
						m_configDic[element.f_PokedexID] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_pokedex GetConfig(uint key)
	{
		Item_t_pokedex item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// The rows of one pokedex type, ordered by f_Order.
	/// </summary>
	public List<Item_t_pokedex> GetSuitGather(uint pokedexType)
	{
		List<Item_t_pokedex> list = new List<Item_t_pokedex>();
		if (Array != null)
		{
			for (int i = 0; i < Array.Length; i++)
			{
				if (Array[i].f_PokedexType == pokedexType)
				{
					list.Add(Array[i]);
				}
			}
		}
		list.Sort((a, b) => a.f_Order.CompareTo(b.f_Order));
		return list;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_pokedex.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_pokedex;
			item.Release();
		});
	}
}
