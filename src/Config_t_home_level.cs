/*
 * Loads the home level table and looks rows up by f_HomeLevel through a dictionary built from
 * Array on first access. Singleton is set only when the load started by Init completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_home_level : ScriptableObject 
{
	private Dictionary<uint, Item_t_home_level> m_configDic = null;
	public Dictionary<uint, Item_t_home_level> configDic
	{
		get
		{
			// The indexer lets a duplicate f_HomeLevel overwrite the earlier row instead of
			// throwing.
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_home_level>();

                foreach(var var in Array)
                {
                    m_configDic[var.f_HomeLevel] = var;
                }
			}

			return m_configDic;
		}
	}
    /// <summary>
    /// 获取指定家园等级配置
    /// </summary>
    public Item_t_home_level GetConfig(uint key)
    {
        if(configDic.ContainsKey(key))
        {
            return configDic[key];
        }

        return null;
    }
	public Item_t_home_level[] Array;

	public static Config_t_home_level Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_level.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_level;
			loadItem.Release();
		});
    }
}
