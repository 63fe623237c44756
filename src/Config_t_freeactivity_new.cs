using System;
using System.Collections.Generic;
using UnityEngine;
using UYooAsset;

/// <summary>
/// A row of the free-activity table: the activity (its eFuncOpenKey id), whose opening level
/// FuncOpenManager knows.
/// </summary>
[Serializable]
public class Item_t_freeactivity_new
{
	///<summary>
	///活动ID
	///</summary>
	public uint f_id;
}

/// <summary>
/// The free-activity table (data/t_freeactivity_new). It is not among the tables ConfigManager
/// loads at start, so it loads on first use, from the config package.
/// </summary>
public class Config_t_freeactivity_new : ScriptableObject
{
	public Item_t_freeactivity_new[] Array;

	private static Config_t_freeactivity_new s_singleton;

	public static Config_t_freeactivity_new Singleton
	{
		get
		{
			if (s_singleton == null)
			{
				YooAssetLoadAot.Single.LoadSync("data/t_freeactivity_new", PackageType.ConfigAsset, handle =>
				{
					s_singleton = handle != null ? handle.AssetObject as Config_t_freeactivity_new : null;
				});
				if (s_singleton == null)
				{
					s_singleton = CreateInstance<Config_t_freeactivity_new>();
				}
			}
			return s_singleton;
		}
	}

	public List<Item_t_freeactivity_new> GetItems()
	{
		return Array != null ? new List<Item_t_freeactivity_new>(Array) : new List<Item_t_freeactivity_new>();
	}
}
