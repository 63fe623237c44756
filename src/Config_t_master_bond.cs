/*
 * Indexes bond rows by f_BondId on the first read of configDic and looks rows up by exact key.
 * Unlike the other tables here, both building and lookup throw instead of tolerating bad keys.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_master_bond : ScriptableObject {
	public Item_t_master_bond[] Array;
	
	Dictionary<TUInt, Item_t_master_bond> m_configDic;
	public Dictionary<TUInt, Item_t_master_bond> configDic
    {
		get
        {
			if ( m_configDic == null )
            {
				m_configDic = new Dictionary<uint, Item_t_master_bond>();
				foreach ( var item in Array )
                {
				    // Add throws ArgumentException on a repeated f_BondId, where indexer
				    // assignment would keep the last row.
				    m_configDic.Add( item.f_BondId, item );
				}
			}
			return m_configDic;
		}
	}
	
	/// <summary>
	/// 根据当前好感度获取显示等级
	/// </summary>
	/// <param name="bondValue"></param>
	/// <returns></returns>
	public Item_t_master_bond GetConfig(uint bondValue){
       // configDic is never null at this point, so the indexer throws KeyNotFoundException for any
       // value that is not a key. A value lying between two bond IDs is not rounded to either one.
       return configDic?[bondValue];
	}

    public static Config_t_master_bond Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_bond.u");

        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_master_bond;
            item.Release();
        });
	}
}
