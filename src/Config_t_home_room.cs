/*
 * Loads the home room table keyed by f_RoomID and lists the rooms for callers, leaving out any row
 * whose f_RoomID is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_home_room : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_room> m_configDic = null;
	public Dictionary<UInt32, Item_t_home_room> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_home_room>();

                // Duplicate f_RoomID rows are not rejected; the indexer keeps the last one.
                foreach(var var in Array)
                {
                    m_configDic[var.f_RoomID] = var;
                }
			}

			return m_configDic;
		}
	}
    public Item_t_home_room GetRoom(uint id)
    {
        if(!configDic.ContainsKey(id))
        {
            return null;
        }
        return configDic[id];
    }

    public List<Item_t_home_room> GetRooms()
    {
        List<Item_t_home_room> list = new List<Item_t_home_room>();
        // Rows come back in dictionary enumeration order. Only positive ids are kept, so a row
        // with f_RoomID 0 is left out here while GetRoom(0) can still return it.
        foreach(var var in configDic)
        {
            if(var.Value.f_RoomID>0)
            {
                list.Add(var.Value);
            }
        }
        return list;
    }

	public Item_t_home_room[] Array;

	public static Config_t_home_room Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_room.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_room;
			loadItem.Release();
		});
    }
}
