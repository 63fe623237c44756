/*
 * Indexes tag rows by f_TagId in a private dictionary built on first use. GetConfig returns the
 * row, or null through TryGetValue. Singleton is set by the asynchronous bundle load that Init
 * starts.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_master_tag : ScriptableObject {
	public Item_t_master_tag[] Array;
	
	Dictionary<TUInt, Item_t_master_tag> m_configDic;
	Dictionary<TUInt, Item_t_master_tag> configDic {
		get {
			if ( m_configDic == null ) {
				m_configDic = new Dictionary<uint, Item_t_master_tag>();
				foreach ( var item in Array ) {
					// A repeated f_TagId keeps the last row.
					m_configDic[ item.f_TagId ] = item;
				}
			}
			return m_configDic;
		}
	}	
	
	public Item_t_master_tag GetConfig(uint id)
	{
		Item_t_master_tag data = null;
		configDic.TryGetValue(id, out data);
		return data;
	}

    public static Config_t_master_tag Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

    static void LoadFromBundle()
    {
        // Singleton stays null until this load's callback runs.
        NormalAssetItem item = new NormalAssetItem( "data/t_master_tag.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_master_tag;
            item.Release();
        } );
	}
}
