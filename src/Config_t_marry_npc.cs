/*
 * Exposes the marriage NPC rows as a list copied from Array, sorted ascending by f_IndexID on
 * first read and then cached. Every caller shares that one list, so changes one caller makes
 * persist for later readers.
 */
using ClientData;
using Common;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_marry_npc : ScriptableObject
{
    public Item_t_marry_npc[] Array;
	[System.NonSerialized]
	List<Item_t_marry_npc> m_listConfig;
	public List<Item_t_marry_npc> listConfig {
		get {
			if ( m_listConfig == null ) {
				m_listConfig = new List<Item_t_marry_npc>();
				foreach ( var item in Array ) {
					m_listConfig.Add( item );
				}
                // List.Sort is not stable, so rows with equal f_IndexID may come out in any order.
                m_listConfig.Sort((a, b) =>
                {
                    return a.f_IndexID.CompareTo(b.f_IndexID); 
                });
		    }
			return m_listConfig;
		}
	}


    public static Config_t_marry_npc Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem( "data/t_marry_npc.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_marry_npc;
            item.Release();
        } );
    }
}
