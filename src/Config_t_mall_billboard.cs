/*
 * Keeps billboard rows that are added at runtime rather than indexed from Array, and attaches a
 * texture to each stored row. configDic stays null until the first AddConfig call. GetConfig,
 * AddTexture and ContainsTex all dereference it, so AddConfig must run before any of them.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_mall_billboard : ScriptableObject {
	public Item_t_mall_billboard[] Array;

	Dictionary<TUInt, Item_t_mall_billboard> m_configDic;
	public Dictionary<TUInt, Item_t_mall_billboard> configDic {
		get {
			return m_configDic; 
		}
	}

    /// <summary>
    /// Inserts or replaces; both branches leave item stored under id.
    /// </summary>
    public void AddConfig(uint id, Item_t_mall_billboard item)
    {
        if (m_configDic == null)
        {
            m_configDic = new Dictionary<uint, Item_t_mall_billboard>();
        }

        if (!m_configDic.ContainsKey(id))
        {
            m_configDic.Add(id, item); 
        }
        else
        {
            m_configDic[id] = item;
        }
    }

    public void AddTexture(uint id, Texture2D item)
    {
        // Unknown ids are ignored. The texture is set on the stored row object itself, so any
        // holder of that row sees it.
        if (m_configDic.ContainsKey(id))
        {
            m_configDic[id].tex2D = item;
        }
    }

    public bool ContainsTex(uint id)
    {
        return m_configDic.ContainsKey(id) && m_configDic[id].tex2D != null;
    }
	
	public Item_t_mall_billboard GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}

    public static Config_t_mall_billboard Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem( "data/t_mall_billboard.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_mall_billboard;
            item.Release();
        } );
	}
}
