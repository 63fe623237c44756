/*
 * Keeps the help point stage rows keyed by f_HelpPointStageNumber. It also searches the raw Array
 * by f_HelpPointStageLine, either for an exact match or for the last row at or below a value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_home_helppoint : ScriptableObject 
{
	private Dictionary<uint, Item_t_home_helppoint> m_configDic = null;
	public Dictionary<uint, Item_t_home_helppoint> configDic
	{
		get
		{
			// Add throws ArgumentException on a repeated stage number.
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_home_helppoint>();

				Item_t_home_helppoint[] items = Array;
				for (int i = 0, imax = items.Length; i < imax; ++i)
				{
					m_configDic.Add(items[i].f_HelpPointStageNumber, items[i]);
				}
			}

			return m_configDic;
		}
	}

	public Item_t_home_helppoint GetPoint(uint id)
    {
        if(!configDic.ContainsKey(id))
        {
            return null;
        }

        return configDic[id];
    }

    public Item_t_home_helppoint GetLastPoint()
    {
        // Takes the final Array element; an empty Array throws IndexOutOfRangeException.
        return Array[Array.Length-1];
    }

    /// <summary>
    /// 获取相等的值
    /// </summary>
    public Item_t_home_helppoint GetPointByValue(uint value)
    {
        for(int i=0,max=Array.Length;i<max;++i)
        {
            if(Array[i].f_HelpPointStageLine == value)
            {
               return Array[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 获取范围内最大值
    /// </summary>
    public Item_t_home_helppoint GetPointByRangleValue(uint value)
    {
        Item_t_home_helppoint ret = Array[0];

        for (int i = 0, max = Array.Length; i < max; ++i)
        {
            if (Array[i].f_HelpPointStageLine <= value)
            {
                ret = Array[i];
            }
        }

        return ret;
    }
    public Item_t_home_helppoint[] Array;

	public static Config_t_home_helppoint Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_helppoint.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_helppoint;
			loadItem.Release();
		});
    }
}
