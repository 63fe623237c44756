/*
 * Loads the home order number table and looks rows up by f_OrderID through a dictionary filled
 * from Array on first access. GetConfig returns null for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_home_order_number : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_order_number> m_configDic = null;

	public Dictionary<UInt32, Item_t_home_order_number> configDic
	{
		get
		{
			// Add throws ArgumentException if an f_OrderID repeats, so ids must be unique.
			// Singleton stays null until the load callback started by Init runs.
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_home_order_number>();

				Item_t_home_order_number[] items = Array;
				for (int i = 0, imax = items.Length; i < imax; ++i)
				{
					configDic.Add(items[i].f_OrderID, items[i]);
				}
			}

			return m_configDic;
		}
	}

    public Item_t_home_order_number GetConfig(UInt32 key)
    {
        if(configDic.ContainsKey(key))
        {
            return configDic[key];
        }

        return null;
    }


	public Item_t_home_order_number[] Array;

	public static Config_t_home_order_number Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_order_number.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_order_number;
			loadItem.Release();
		});
    }
}
