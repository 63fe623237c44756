/*
 * Defines the master rank row and a table that indexes rows by f_MasterLevId. It then numbers runs
 * of consecutive rows sharing the same experience and gold multipliers as groups. groupDic gathers
 * rows by that number and forces the grouping by reading configDic first. The contribution lookups
 * walk rows in enumeration order and give meaningful results only when f_MasterContriVal rises
 * along that order.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;
using Modules;

[Serializable]
public class Item_t_master_rank
{
	/// <summary>
	/// Not taken from the table: it is overwritten whenever Config_t_master_rank builds its lookup.
	/// </summary>
	public uint group = 0;
    public uint f_MasterLevId;
	public TString f_MasterLevName;
    public uint f_MasterContriVal;
    public uint f_ExpMul;
    public uint f_GoldMul;
}

public class Config_t_master_rank : ScriptableObject
{
    public Item_t_master_rank[] Array;

    Dictionary<uint, Item_t_master_rank> m_configDic;
    Dictionary<uint, List<Item_t_master_rank>> m_groupDic;
    Dictionary<uint, Item_t_master_rank> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_master_rank>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_MasterLevId] = item;
                }

                { //处理分组
                    // Starting at 0/0 with idx 0 puts a first row whose multipliers are both 0
                    // into group 0; otherwise groups start at 1. Only a change from the previous
                    // row opens a new group. For example, multipliers (2,1),(2,1),(3,1),(2,1) give
                    // groups 1,1,2,3.
                    uint luoExp = 0;
                    uint luoGold = 0;
                    uint idx = 0;
                    foreach(var pair in m_configDic){
                        if (luoExp == pair.Value.f_ExpMul && luoGold == pair.Value.f_GoldMul)
                        {
                            pair.Value.group = idx;
                        }
                        else
                        {
                            pair.Value.group = ++idx;
                            luoExp = pair.Value.f_ExpMul;
                            luoGold = pair.Value.f_GoldMul;
                        }
                    }
                }
            }
            return m_configDic;
        }
    }

    public Dictionary<uint, List<Item_t_master_rank>> groupDic
    {
        get
        {
            if (m_groupDic == null)
            {
                m_groupDic = new Dictionary<uint, List<Item_t_master_rank>>();
                foreach(var pair in configDic){
                    if (! m_groupDic.ContainsKey(pair.Value.group))
                    {
                        m_groupDic.Add(pair.Value.group, new List<Item_t_master_rank>());
                    }

                    m_groupDic[pair.Value.group].Add(pair.Value);
                }
            }
            return m_groupDic;
        }
    }

    public Item_t_master_rank GetMasterRankByLevel(uint level)
	{
		Item_t_master_rank rank = null;
		configDic.TryGetValue(level, out rank);
		
		return rank;
	}
	
	/// <summary>
	/// Returns the last row reached before one whose threshold exceeds contriVal. With thresholds
	/// 0,100,300, a value of 150 gives the 100 row. Returns null if the first row already exceeds
	/// the value.
	/// </summary>
	public Item_t_master_rank GetMasterRankByContriVal(uint contriVal)
	{
		Item_t_master_rank rank = null;
        foreach (var pair in configDic)
        {
            if (pair.Value.f_MasterContriVal > contriVal)
            {
                break;
            }

            rank = pair.Value;
        }
		return rank;
	}	
	
	/// <summary>
	/// Returns the first row whose threshold exceeds contriVal, so 150 with thresholds 0,100,300
	/// gives the 300 row. When no row exceeds it, the last row is returned; an empty table gives
	/// null.
	/// </summary>
	public Item_t_master_rank GetMasterNextRankByContriVal(uint contriVal)
	{
		Item_t_master_rank rank = null;
        foreach (var pair in configDic)
        {
			if(pair.Value.f_MasterContriVal <= contriVal){
				rank = pair.Value;
			}
			else{
				rank = pair.Value;
				break;
			}
        }

		return rank;
	}

    public static Config_t_master_rank Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem( "data/t_master_rank.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_master_rank;
            item.Release();
        } );
    }

}
