/*
 * Indexes the level table by f_RoleLevel on the first read of configDic, so GetConfig answers an
 * exact level with its row or with null. Singleton is filled by the asynchronous bundle load that
 * Init starts and is null before that completes.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_level : ScriptableObject {
	Dictionary<TUInt, Item_t_level> m_configDic;
	public Item_t_level[] Array;
	
	public Dictionary<TUInt, Item_t_level> configDic {
		get {
			if ( m_configDic == null ) {
				m_configDic = new Dictionary<uint, Item_t_level>();
				foreach ( var item in Array ) {
					// A repeated level keeps the last row.
					m_configDic[ item.f_RoleLevel ] = item;
				}
			}
			return m_configDic;
		}
	}	
	
	public Item_t_level GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}

    public static Config_t_level Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem( "data/t_level.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_level;
            item.Release();
        } );
    }
}
