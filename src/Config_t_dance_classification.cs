/*
 * Loads the dance classification table and groups its rows by f_ClassificationID. configDic builds
 * the grouping once, on first read. Each key gets a list of every row with that ID, in Array
 * order, so no row is dropped for sharing a key. There is no GetConfig; callers index configDic
 * directly.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dance_classification : ScriptableObject
{
    public static Config_t_dance_classification Singleton { get; private set; }

    private Dictionary<ushort, List<Item_t_dance_classification>> m_configDic;
	public Item_t_dance_classification[] Array;
    
    public Dictionary<ushort, List<Item_t_dance_classification>> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<ushort, List<Item_t_dance_classification>>();
				foreach ( var t in Array )
				{
                    // The first row seen for an ID creates its list. For example, IDs 2, 5, 2 give
                    // 2 → [row0, row2] and 5 → [row1].
                    if (!m_configDic.ContainsKey(t.f_ClassificationID))
                        m_configDic[t.f_ClassificationID] = new List<Item_t_dance_classification>();
                    m_configDic[t.f_ClassificationID].Add(t);
				}
			}
			return m_configDic;
		}
	}

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_classification.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_classification;
            item.Release();
        });
    }
}
