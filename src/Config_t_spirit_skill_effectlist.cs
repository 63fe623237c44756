/*
 * Holds the spirit skill effect list table and finds rows by f_SkillID through a dictionary built
 * on first access. Init begins an asynchronous bundle load, and only its callback sets Singleton.
 * Singleton is null until then, and also null if the loaded asset is not this type.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;



//@CodeExpEnd

public class Config_t_spirit_skill_effectlist : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_spirit_skill_effectlist> m_configDic;

    public Dictionary<uint, Item_t_spirit_skill_effectlist> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_skill_effectlist>();
                foreach (var value in Array)
                {
                    // The dictionary is built once, on first access, and a repeated skill ID keeps
                    // the last row in Array.
                    m_configDic[value.f_SkillID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_skill_effectlist GetConfig(uint key)
    {
        // An unknown key returns null rather than throwing.
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public  Item_t_spirit_skill_effectlist[] Array;
    public static Config_t_spirit_skill_effectlist Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_spirit_skill_effectlist.u");
		loading.Load(() => 
		{
			
                Singleton = loading.AssetObj as Config_t_spirit_skill_effectlist;
                loading.Release();

					}
		);
	}
}
