/*
 * Holds the star sign boss table loaded from an asset bundle and returns rows by f_BossID. It uses
 * a dictionary built from Array the first time configDic is read.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


/// 
/// config
/// 
//@CodeExpEnd

public class Config_t_star_sign_boss : UnityEngine.ScriptableObject
{
	public  Item_t_star_sign_boss[] Array;
    private Dictionary<uint, Item_t_star_sign_boss> m_configDic;

    public static Config_t_star_sign_boss Singleton { get; private set; }

    public Dictionary<uint, Item_t_star_sign_boss> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_star_sign_boss>();
                foreach (var value in Array)
                {
                    // Rows are assigned by key, so a repeated boss ID keeps the last row.
                    m_configDic[value.f_BossID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_star_sign_boss GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_star_sign_boss.u");
		loading.Load(() => 
		{
			
                // Singleton stays null until this asynchronous callback runs, so it must not be
                // read before then.
                Singleton = loading.AssetObj as Config_t_star_sign_boss;
                loading.Release();

					}
		);
	}
}
