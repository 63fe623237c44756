/*
 * Holds the spirit skill effect table loaded from an asset bundle and returns rows by
 * f_LevelTypeID through a dictionary built from Array on first lookup. Init only starts an
 * asynchronous load, and Singleton is set by its callback, so lookups must wait for that callback.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;



//@CodeExpEnd

public class Config_t_spirit_skill_effect : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_spirit_skill_effect> m_configDic;

    public  Item_t_spirit_skill_effect[] Array;
    public Dictionary<uint, Item_t_spirit_skill_effect> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_skill_effect>();
                foreach (var value in Array)
                {
                    // The indexer assignment means a later row with the same f_LevelTypeID
                    // replaces an earlier one instead of throwing.
                    m_configDic[value.f_LevelTypeID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_skill_effect GetConfig(uint skillID)
    {
        if(!configDic.ContainsKey(skillID))
        {
            return null;
        }
        return configDic[skillID];
    }
    public static Config_t_spirit_skill_effect Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_spirit_skill_effect.u");
		loading.Load(() => 
		{
			
                Singleton = loading.AssetObj as Config_t_spirit_skill_effect;
                loading.Release();

					}
		);
	}
}
