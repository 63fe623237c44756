/*
 * Loads the dance skill table into Singleton and keys rows by f_SkillID. Level queries ignore the
 * map and scan Array, matching on f_SkillType and f_SkillLevel. GetNextLevelConfig needs a skill
 * ID that exists in the table. GetMaxLevelBySkillType returns 0 for a type with no rows.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dance_skill : ScriptableObject
{
    public static Config_t_dance_skill Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_skill> m_configDic;
    public Item_t_dance_skill[] Array;
    
    public Dictionary<uint, Item_t_dance_skill> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dance_skill>();
				foreach ( var t in Array )
				{
					m_configDic[t.f_SkillID] = t;
				}
			}
			return m_configDic;
		}
	}

    public Item_t_dance_skill GetConfig(uint id)
    {
        return configDic.ContainsKey(id) ? configDic[id] : null;
    }

    public Item_t_dance_skill GetNextLevelConfig(uint skillId)
    {
        // This is an unguarded indexer: an unknown skillId throws KeyNotFoundException instead of
        // returning null.
        var pre_info = configDic[skillId];
        for (int i = 0; i < Array.Length; i++)
        {
            // Returns the first row with the same type and one level higher. A type-2 level-3
            // skill yields the first type-2 level-4 row, and null when level 3 is the top level.
            if (Array[i].f_SkillType == pre_info.f_SkillType && pre_info.f_SkillLevel+1 == Array[i].f_SkillLevel)
            {
                return Array[i];
            }
        }

        return null;
    }

    public UInt32 GetMaxLevelBySkillType(byte type)
    {
        // The running maximum starts at 0, so a type with rows at levels 1, 2 and 5 returns 5, and
        // an unknown type returns 0.
        UInt32 max_level = 0;
        for (int i = 0; i < Array.Length; i++)
        {
            if (type == Array[i].f_SkillType)
            {
                max_level = (UInt32)(Mathf.Max(max_level, Array[i].f_SkillLevel));
            }
        }

        return max_level;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_skill.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_skill;
            item.Release();
        });
    }
}
