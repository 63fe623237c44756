using Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps each functional description row by its ushort f_Index for lookup. The dictionary is built
/// once, on first access, from the serialized Array. Singleton becomes available after Init's asset
/// load completes its callback.
/// </summary>
public class Config_t_functional_description : ScriptableObject
{
	private Dictionary<ushort, Item_t_functional_description> m_configDic;

	public Dictionary<ushort, Item_t_functional_description> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<ushort, Item_t_functional_description>();
				Item_t_functional_description[] array = Array;
				foreach (Item_t_functional_description item_t_functional_description in array)
				{
					// Duplicate f_Index values keep the last row seen.
					m_configDic[item_t_functional_description.f_Index] = item_t_functional_description;
				}
			}
			return m_configDic;
		}
	}

	/// <summary>
	/// Returns null, rather than throwing, for an index with no row.
	/// </summary>
	public Item_t_functional_description GetConfig(ushort id)
	{
		if (configDic.ContainsKey(id))
		{
			return configDic[id];
		}
		return null;
	}
	public Item_t_functional_description[] Array;

	public static Config_t_functional_description Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_functional_description.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_functional_description;
			config.Release();
		});
	}
}
