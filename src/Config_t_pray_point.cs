/*
 * Holds the pray point table keyed by f_Index and groups its rows by f_PreyID, so each pray theme
 * gets its list of boxes. GetConfigBox builds that grouping once and caches it in m_themesBoxDic.
 * GetThemesBox reads one group from that cache, and GetThemesString reads one row's f_Number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_pray_point : ScriptableObject
{


	private static Config_t_pray_point instance;
	public static Config_t_pray_point Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_pray_point> m_configDic;
	public Item_t_pray_point[] Array;
	public Dictionary<uint, Item_t_pray_point> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_pray_point>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_pray_point element = Array[i];
					m_configDic[element.f_Index] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_pray_point GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

    Dictionary<uint, List<Item_t_pray_point>> m_themesBoxDic;

    public Dictionary<uint, List<Item_t_pray_point>> GetConfigBox
    {
        get
        {
            if (null == m_themesBoxDic)
            {
                // Example: rows with f_Index 1 and 3 under f_PreyID 5 and a row with f_Index 2
                // under f_PreyID 7 give {5: [1, 3], 7: [2]}, each group in ascending f_Index
                // order.
                m_themesBoxDic = new Dictionary<uint, List<Item_t_pray_point>>();
                Item_t_pray_point element;
                // This loop visits the f_Index values present, in ascending order, so gaps are allowed.
                List<uint> keys = new List<uint>(configDic.Keys);
                keys.Sort();
                foreach (uint i in keys)
                {
                    element = configDic[i];
                    if (!m_themesBoxDic.ContainsKey(element.f_PreyID))
                    {
                        m_themesBoxDic[element.f_PreyID] = new List<Item_t_pray_point>();
                    }

                    m_themesBoxDic[element.f_PreyID].Add(element);
                }
               
            }
            return m_themesBoxDic;
        }
    }

    public List<Item_t_pray_point> GetThemesBox(uint index)
    {
        // Calling the GetConfigBox getter also fills m_themesBoxDic itself, so this assignment
        // only makes sure the cache exists before the lookup.
        if(null == m_themesBoxDic)
        {
            m_themesBoxDic = GetConfigBox;
        }

        // An unknown theme id gives null, not an empty list, and a found id gives the cached list
        // itself, so editing it changes later results.
        if (m_themesBoxDic.ContainsKey(index))
        {
            return m_themesBoxDic[index];
        }
        return null;
    }

    //获取主题宝箱奖励提示
    public uint GetThemesString(uint f_Index)
    {
        // The index must exist, because GetConfig returns null for an unknown key and f_Number is
        // read without a check.
        Item_t_pray_point config = GetConfig(f_Index);

        return config.f_Number;
    }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_pray_point.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_pray_point;
			item.Release();
		});
	}
}
