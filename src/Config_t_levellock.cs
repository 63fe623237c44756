/*
 * Indexes function-unlock rows by f_FuncID and also scans them by unlock level. IsOpenNewFunc
 * walks every level gained between two role levels and asks GetConfigByLevel for each one. It
 * collects the rows whose f_ShowEffect matches showEffect into a list the caller supplies. Each
 * level query is a full scan of the table, so a jump of n levels costs n scans.
 */
using ClientData;
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_levellock : ScriptableObject {
    /// <summary>
    /// Serialized with the asset, so the stored value can replace this default of 1.
    /// </summary>
    public uint showEffect = 1;
	public Dictionary<TUInt, Item_t_levellock> m_configDic;
	public Item_t_levellock[] Array;
	
	public Dictionary<TUInt, Item_t_levellock> configDic {
		get {
			if ( m_configDic == null ) {
				m_configDic = new Dictionary<uint, Item_t_levellock>();
				foreach ( var item in Array ) {
					m_configDic[ item.f_FuncID ] = item;
				}
			}
			return m_configDic;
		}
	}	
	
	public Item_t_levellock GetConfig(uint funId)
	{
		if(configDic.ContainsKey(funId))
			return configDic[funId];
		return null;
	}

    //根据等级获取  比如70 或者 75 级解锁功能
    public List<Item_t_levellock> GetConfigByLevel(uint level)
    {
        List<Item_t_levellock> values = new List<Item_t_levellock>();
        foreach (var item in configDic.Values)
        {
            if (item.f_UnlockLevel == level)
            {
                values.Add(item);
            }
        }
        return values;
    }

    public bool IsOpenNewFunc(uint oldLevel, uint newLevel, List<Item_t_levellock> list) {
        // Levels run from oldLevel + 1 through newLevel inclusive, so 69 to 75 checks 70 through
        // 75. If newLevel is not above oldLevel, nothing is scanned.
        for(uint i=oldLevel + 1 ; i<=newLevel; ++i){
            GetConfigByLevel(i).ForEach(cfg =>
            {
                if (cfg.f_ShowEffect.Equals(showEffect) && !list.Contains(cfg))
                {
                    list.Add(cfg);
                }
            });
        }
        // Rows already in the list before the call also make this true. list.Contains keeps any
        // row from being added twice.
        return list.Count > 0;
    }

    //获取该等级解锁后显示在sys系统里的功能
    public Item_t_levellock GetShowByLevel(uint level)
    {
        foreach(var config in configDic)
        {
            if (config.Value.f_UnlockLevel == level && config.Value.f_IsShow==1)
                return config.Value;
        }

        return null;
    }

    public static Config_t_levellock Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem( "data/t_levellock.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_levellock;
            item.Release();
        } );
	}
}
