using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Starlight-theatre songs; each belongs to an album (f_AlbumID) at position f_MusicIndex.
/// </summary>
public class Config_t_perform_music : ScriptableObject
{
	private static Config_t_perform_music instance;
	public static Config_t_perform_music Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_perform_music> m_configDic;
	public Item_t_perform_music[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_MusicID replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_perform_music> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_perform_music>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_perform_music element = Array[i];
						m_configDic[element.f_MusicID] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_perform_music GetConfig(uint key)
	{
		Item_t_perform_music item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// The songs of one album in f_MusicIndex order.
	/// </summary>
	public List<Item_t_perform_music> GetMusicsByAlbum(int albumId)
	{
		List<Item_t_perform_music> list = new List<Item_t_perform_music>();
		if (Array != null)
		{
			for (int i = 0; i < Array.Length; i++)
			{
				if (Array[i].f_AlbumID == (uint)albumId)
				{
					list.Add(Array[i]);
				}
			}
		}
		list.Sort((a, b) => a.f_MusicIndex.CompareTo(b.f_MusicIndex));
		return list;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_perform_music.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_perform_music;
			item.Release();
		});
	}
}
