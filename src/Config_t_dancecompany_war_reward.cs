/*
 * Loads the war reward table into Singleton and keys each row by f_RewardID. The lookup map is
 * filled once from Array on first access. GetConfig answers null for any ID not in the table.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dancecompany_war_reward : ScriptableObject
{
    public static Config_t_dancecompany_war_reward Singleton { get; private set; }

    private Dictionary<uint, Item_t_dancecompany_war_reward> m_configDic;
    public Item_t_dancecompany_war_reward[] Array;
    public Dictionary<uint, Item_t_dancecompany_war_reward> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dancecompany_war_reward>();
				foreach ( var t in Array )
				{
					// This map is separate from the war rank table's map, even though both key on
					// a field named f_RewardID.
					m_configDic[t.f_RewardID] = t;
				}
			}
			return m_configDic;
		}
	}
    public Item_t_dancecompany_war_reward GetConfig(uint id)
    {
        return configDic.ContainsKey(id) ? configDic[id] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dancecompany_war_reward.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dancecompany_war_reward;
            item.Release();
        });
    }
}
