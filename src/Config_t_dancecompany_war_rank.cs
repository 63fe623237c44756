/*
 * Loads the war rank table into Singleton and indexes its rows by f_RewardID. configDic is created
 * from Array the first time it is read and then reused. GetConfig returns null when an ID has no
 * row.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dancecompany_war_rank : ScriptableObject
{
    public static Config_t_dancecompany_war_rank Singleton { get; private set; }

    private Dictionary<uint, Item_t_dancecompany_war_rank> m_configDic;
    public Item_t_dancecompany_war_rank[] Array;
	
    public Dictionary<uint, Item_t_dancecompany_war_rank> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dancecompany_war_rank>();

				foreach ( var t in Array )
				{
					// Keys on f_RewardID; a repeated ID keeps only the row that appears last in
					// Array.
					m_configDic[t.f_RewardID] = t;
				}
			}

			return m_configDic;
		}
	}
    public Item_t_dancecompany_war_rank GetConfig(uint id)
    {
        return configDic.ContainsKey(id) ? configDic[id] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dancecompany_war_rank.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dancecompany_war_rank;
            item.Release();
        });
    }
}
