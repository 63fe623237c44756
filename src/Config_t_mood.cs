/*
 * Loads mood rows into a map keyed by f_moodID and offers them as a flat list built from that map.
 * Singleton is set only inside the load callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Config_t_mood : ScriptableObject
{
    private Dictionary<uint, Item_t_mood> m_configDic;
    [NonSerialized]
    private List<Item_t_mood> m_moodList;

    public Item_t_mood[] Array;

    public Dictionary<uint, Item_t_mood> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_mood>();
                foreach (Item_t_mood data in Array)
                {
                    // Indexer assignment lets a later duplicate replace an earlier one.
                    m_configDic[data.f_moodID] = data;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Built from configDic values rather than Array, so a repeated f_moodID appears once, as its
    /// last row. The list is cached after the first read.
    /// </summary>
    public List<Item_t_mood> MoodList
    {
        get
        {
            if (m_moodList == null)
            {
                m_moodList = new List<Item_t_mood>();
                foreach(var iter in configDic)
                {
                    m_moodList.Add(iter.Value);
                }
            }
            return m_moodList;
        }
    }

    /// <summary>
    /// Returns null when no row has that id.
    /// </summary>
    public Item_t_mood GetConfig(uint moodId)
    {
        if (configDic.ContainsKey(moodId))
        {
            return configDic[moodId];
        }
        return null;
    }

	public static Config_t_mood Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_mood.u");
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_mood;
			normal.Release();
		});
	}

}
