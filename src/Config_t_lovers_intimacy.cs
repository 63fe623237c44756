/*
 * Defines the lover-intimacy row and its table, which turns three text columns of each row into ID
 * arrays and indexes the rows two ways. The first read of ConfigDic parses those columns and keys
 * rows by f_Index. ActivateConfig is built from ConfigDic, so it always sees parsed rows, and it
 * maps each activation item ID back to its row. GetLoversClothsIndex answers through that second
 * map.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;

[Serializable]
public class Item_t_lovers_intimacy
{
	public TUInt f_Index;
	public TString f_ItemID_ActivationCondition;
	/// <summary>
	/// These three arrays stay null until Config_t_lovers_intimacy.ConfigDic is first read; that
	/// read fills each array from the text column just above it.
	/// </summary>
	[NonSerialized]
	public uint[] activateIDs;
	public TString f_ItemID_Male;
	[NonSerialized]
	public uint[] maleItemIDs;
	public TString f_ItemID_Female;
	[NonSerialized]
	public uint[] femaleItemIDs;
	public TUInt f_CardID;

}

public class Config_t_lovers_intimacy : UnityEngine.ScriptableObject
{
    public Item_t_lovers_intimacy[] Array;
    [NonSerialized]
    Dictionary<TUInt, Item_t_lovers_intimacy> configDic;
    /// <summary>
    /// 一个组合一个配置
    /// </summary>
    public Dictionary<TUInt, Item_t_lovers_intimacy> ConfigDic
    {
        get
        {
            if (configDic == null)
            {
                configDic = new Dictionary<TUInt, Item_t_lovers_intimacy>();
                foreach (var item in Array)
                {
                    // Rows taken straight from Array have these arrays filled only after this loop
                    // has run.
                    item.activateIDs = GameHelper.ParseUIntArray(item.f_ItemID_ActivationCondition);
                    item.maleItemIDs = GameHelper.ParseUIntArray(item.f_ItemID_Male);
                    item.femaleItemIDs = GameHelper.ParseUIntArray(item.f_ItemID_Female);
                    configDic[item.f_Index] = item;
                }
            }

            return configDic;
        }
    }
    /// <summary>
    /// 获取指定配置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Item_t_lovers_intimacy GetConfig(TUInt index)
    {
        if (ConfigDic.ContainsKey(index))
        {
            return ConfigDic[index];
        }
        return null;
    }

    [NonSerialized]
    Dictionary<TUInt, Item_t_lovers_intimacy> dicActivateConfig;
    /// <summary>
    /// key为单件id
    /// </summary>
    public Dictionary<TUInt, Item_t_lovers_intimacy> ActivateConfig
    {
        get
        {
            if (dicActivateConfig == null)
            {
                dicActivateConfig = new Dictionary<TUInt, Item_t_lovers_intimacy>();
                foreach (var item in ConfigDic.Values)
                {
                    foreach (var m in item.activateIDs)
                    {
                        // An item ID listed in several combinations maps to whichever row is
                        // enumerated last.
                        dicActivateConfig[m] = item;
                    }
                }
            }
            return dicActivateConfig;
        }
    }

    /// <summary>
    /// 通过服装id查取相关组合对应的index
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public uint GetLoversClothsIndex(TUInt itemID)
    {
        if (ActivateConfig.ContainsKey(itemID))
        {
            return ActivateConfig[itemID].f_Index;
        }

        // 0 means the item activates no combination.
        return 0;
    }



    public static Config_t_lovers_intimacy Singleton { get; private set; }

	public static void Init(){
		LoadFromBundle( );
	}

	static void LoadFromBundle(){
		 NormalAssetItem item = new NormalAssetItem( "data/t_lovers_intimacy.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_lovers_intimacy;
            item.Release();
        } );
	}
}
