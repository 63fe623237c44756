/*
 * Loads the dancer gift table into Singleton and indexes its rows by f_ID. The lookup map is built
 * from Array on first read and reused. GetConfig returns null when no row has the key.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dancer_gift : ScriptableObject
{
    public static Config_t_dancer_gift Singleton { get; private set; }

    /// <summary>
    /// NonSerialized keeps the map out of serialized data, so after loading it starts null and is
    /// rebuilt from Array.
    /// </summary>
    [NonSerialized]
    private Dictionary<uint, Item_t_dancer_gift> m_configDic;

    public Item_t_dancer_gift[] Array;
    
    public Dictionary<uint, Item_t_dancer_gift> configDic
	{
		get
		{
			if ( m_configDic == null )
			{
				m_configDic = new Dictionary<uint, Item_t_dancer_gift>();
				foreach ( var t in Array )
				{
					m_configDic[t.f_ID] = t;
				}
			}
			return m_configDic;
		}
	}
    public Item_t_dancer_gift GetConfig(uint key)
    {
        return configDic.ContainsKey(key) ? configDic[key] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dancer_gift.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dancer_gift;
            item.Release();
        });
    }
}
