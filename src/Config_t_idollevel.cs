/*
 * Loads the idol level table and looks rows up by f_IdolLevel through a dictionary built on first
 * access. GetConfig returns null for a level that is not present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_idollevel : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_idollevel> m_configDic = null;
	public Dictionary<UInt32, Item_t_idollevel> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_idollevel>();
                m_configDic.Clear();
                // Add throws ArgumentException if two rows share an f_IdolLevel, and Array must be
                // non-null here. Singleton is null until the load callback started by Init sets
                // it.
                for(int i =0,max = Array.Length;i<max;++i)
                {
                    m_configDic.Add(Array[i].f_IdolLevel, Array[i]);
                }
			}
			return m_configDic;
		}
	}

    public Item_t_idollevel GetConfig(UInt32 level)
    {
        if(configDic.ContainsKey(level))
        {
            return configDic[level];
        }
        return null;
    }
	public Item_t_idollevel[] Array;

	public static Config_t_idollevel Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_idollevel.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_idollevel;
			loadItem.Release();
		});
    }
}
