/*
 * Loads animation rows into a map keyed by the f_AnimName string, and GetConfig returns null for a
 * name with no row. Singleton is assigned only inside the asset load callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Config_t_music_anim_item : ScriptableObject
{
	private Dictionary<string, Item_t_music_anim_item> m_configDic;

	public Item_t_music_anim_item[] Array;

	public Dictionary<string, Item_t_music_anim_item> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<string, Item_t_music_anim_item>();
				foreach (Item_t_music_anim_item data in Array)
				{
					// The default string comparer is case-sensitive, and a repeated name keeps the
					// last row.
					m_configDic[data.f_AnimName] = data;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_music_anim_item GetConfig(string animName)
	{
		if(configDic.ContainsKey(animName))
		{
			return configDic[animName];
		}
		return null;
	}

	public static Config_t_music_anim_item Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_music_anim_item.u");
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_music_anim_item;
			normal.Release();
		});
	}

}
