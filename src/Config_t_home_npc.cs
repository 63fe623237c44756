/*
 * Loads the home NPC table and finds rows by f_ID through a lazily built dictionary. GetHomeNpc
 * returns null for an unknown id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_home_npc : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_npc> m_configDic = null;
	public Dictionary<UInt32, Item_t_home_npc> configDic
	{
		get
		{
			// Add throws ArgumentException if two rows share an f_ID, and the dictionary is not
			// rebuilt if Array changes later.
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_home_npc>();

				Item_t_home_npc[] items = Array;
				for (int i = 0, imax = items.Length; i < imax; ++i)
				{
					m_configDic.Add(items[i].f_ID, items[i]);
				}
			}

			return m_configDic;
		}
	}

    public Item_t_home_npc GetHomeNpc(uint id)
    {
        if(!configDic.ContainsKey(id))
        {
            return null;
        }

        return configDic[id];
    }

	public Item_t_home_npc[] Array;

	public static Config_t_home_npc Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_npc.u");
		loadItem.Load(delegate {
			// The as cast yields null if the loaded asset is of another type, which leaves
			// Singleton null.
			Singleton = loadItem.AssetObj as Config_t_home_npc;
			loadItem.Release();
		});
    }
}
