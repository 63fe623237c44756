/*
 * Indexes the jump table two ways, each built lazily on first read and then cached: by
 * f_functionid, and by the UIFlag named in f_Jumpuiflag. Both lookups return null for unknown
 * keys. Singleton is set only once the asynchronous bundle load started by Init completes.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using Modules.UI;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_jump : ScriptableObject {
	public Item_t_jump[] Array;

	Dictionary<TUInt, Item_t_jump> m_configDic;
	public Dictionary<TUInt, Item_t_jump> configDic {
		get {
			if ( m_configDic == null ) {
				m_configDic = new Dictionary<uint, Item_t_jump>();
				foreach ( var item in Array ) {
					// A repeated f_functionid keeps the last row.
					m_configDic[ item.f_functionid ] = item;
				}
			}
			return m_configDic;
		}
	}	

	public Item_t_jump GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}

    Dictionary<UIFlag, Item_t_jump> m_configFlagDic;
    public Dictionary<UIFlag, Item_t_jump> configFlagDic
    {
        get
        {
            if (m_configFlagDic == null)
            {
                m_configFlagDic = new Dictionary<UIFlag, Item_t_jump>();
                foreach (var item in Array)
                {
                    // Rows with no flag text are left out. Any other text must name a UIFlag
                    // member, or Enum.Parse throws ArgumentException.
                    if (!string.IsNullOrEmpty(item.f_Jumpuiflag))
                    {
                        m_configFlagDic[(UIFlag)Enum.Parse(typeof(UIFlag), item.f_Jumpuiflag)] = item;
                    }
                }
            }
            return m_configFlagDic;
        }
    }
    public Item_t_jump GetConfigByUIFlag(UIFlag flag)
    {
        if (configFlagDic.ContainsKey(flag))
            return configFlagDic[flag];
        return null;
    }

    public static Config_t_jump Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem( "data/t_jump.u" );

        item.Load( () =>
        {
            // The as cast leaves Singleton null if the loaded asset is not a Config_t_jump.
            Singleton = item.AssetObj as Config_t_jump;
            item.Release();
        } );
	}
}
