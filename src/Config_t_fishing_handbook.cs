/*
 * Indexes handbook rows by f_FishID and also exposes them as a flat list. Both views are built
 * lazily on first access from the serialized Array and then cached. Singleton is set only when
 * Init's asset load calls back.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_fishing_handbook : ScriptableObject
{
	private Dictionary<uint, Item_t_fishing_handbook> m_configDic;

	public Dictionary<uint, Item_t_fishing_handbook> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_fishing_handbook>();
				Item_t_fishing_handbook[] array = Array;
				foreach (Item_t_fishing_handbook item_t_fishing_handbook in array)
				{
					// If two rows share an f_FishID, the later row in Array replaces the earlier
					// one.
					m_configDic[item_t_fishing_handbook.f_FishID] = item_t_fishing_handbook;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_fishing_handbook GetConfig(uint key)
	{
		if (configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	[System.NonSerialized]private List<Item_t_fishing_handbook> m_FishingHandbookList;
	public List<Item_t_fishing_handbook> AllFishingHandBook
	{
		get
		{
			if(m_FishingHandbookList == null)
			{
				m_FishingHandbookList = new List<Item_t_fishing_handbook>();
				// The list is filled from the dictionary once, so it holds one row per distinct
				// fish ID.
				foreach(var kv in configDic)
				{
					m_FishingHandbookList.Add(kv.Value);
				}
			}
			return m_FishingHandbookList;
		}
	}

	public Item_t_fishing_handbook[] Array;

	public static Config_t_fishing_handbook Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_fishing_handbook.u");
		config.Load(() =>
		{
			// The `as` cast leaves Singleton null if the loaded asset is not this type.
			Singleton = config.AssetObj as Config_t_fishing_handbook;
			config.Release();
		});
	}
}
