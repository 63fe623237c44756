/*
 * Indexes the ring rows by f_IndexID in a dictionary built on the first read of configDic;
 * GetConfig returns the row or null. A repeated index keeps the last row. Singleton is assigned
 * when the bundle load started by Init finishes, so it is null before then.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_marry_ring : ScriptableObject
{
    /// <summary>
    /// Keys are ushort whatever the TUShort alias says; in this file that alias maps to Int32.
    /// </summary>
    Dictionary<ushort, Item_t_marry_ring> m_configDic;
	public Item_t_marry_ring[] Array;

    public Dictionary<ushort, Item_t_marry_ring> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<ushort, Item_t_marry_ring>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_IndexID] = item;
                }
            }
            return m_configDic;
        }
    }	

	public Item_t_marry_ring GetConfig(ushort key)
	{
        if (configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}

    public static Config_t_marry_ring Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
    }

    static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem( "data/t_marry_ring.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_marry_ring;
            item.Release();
        } );
    }
}
