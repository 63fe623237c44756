/*
 * Loads the album table once through Init and answers album lookups from a dictionary that is
 * built from Array on first use, returning null for unknown ids.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Starlight-theatre albums, keyed by f_AlbumID.
/// </summary>
public class Config_t_perform_album : ScriptableObject
{
	private static Config_t_perform_album instance;
	/// <summary>
	/// Stays null until the load started by Init calls back, so callers must wait for that before
	/// using it.
	/// </summary>
	public static Config_t_perform_album Singleton { get { return instance; } private set { instance = value; } }

	/// <summary>
	/// Kept out of serialization, so the lookup is rebuilt from Array at runtime.
	/// </summary>
	[NonSerialized]
	Dictionary<uint, Item_t_perform_album> m_configDic;
	public Item_t_perform_album[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_AlbumID replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_perform_album> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_perform_album>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_perform_album element = Array[i];
						m_configDic[element.f_AlbumID] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_perform_album GetConfig(uint key)
	{
		Item_t_perform_album item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	public Item_t_perform_album GetById(int albumId)
	{
		// The cast wraps negatives: -1 becomes 4294967295, which matches only a row with that id.
		return GetConfig((uint)albumId);
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_perform_album.u");
		item.Load(() =>
		{
			// A loaded asset of another type makes the cast yield null, leaving Singleton null.
			Singleton = item.AssetObj as Config_t_perform_album;
			item.Release();
		});
	}
}
