/*
 * Defines one shopping-street shop row and the table asset that holds all rows. Init passes the
 * table's bundle path to NormalAssetItem. The load callback casts the asset into Singleton and
 * releases the bundle, so Singleton stays null until that callback has run. Lookups go through
 * configDic, which is built from Array on first use and keyed by f_ID. Each row turns its
 * pipe-separated text columns into lists on first read and caches them in non-serialized fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

[Serializable]

public class Item_t_ShoppingStreet
{
	public uint f_ID ;
	public string f_ShopName_old ;
	/// <summary>
	/// Resolved through Localization on every read, so it follows the current language;
	/// f_ShopName_old is the key passed in.
	/// </summary>
	public string f_ShopName {
get{ return Localization.Get(f_ShopName_old);}
}
	public uint f_Sort ;
	public string f_Shop1Sort ;
	public string f_ShopName1_old ;
	public string f_ShopName1 {
get{ return Localization.Get(f_ShopName1_old);}
}
	public string f_FuncID ;
	public string f_CoinItem ;
	public string f_Pic ;
	public uint f_Link ;
	/// <summary>
	/// These caches are filled by the list properties below. NonSerialized keeps them out of the
	/// asset, so every loaded row starts with null and parses on first read.
	/// </summary>
	[NonSerialized]
	List<uint> openActivityId;	
	[NonSerialized]
	List<string> getItemShopNameList;
    /// <summary>
    /// Splits f_CoinItem on '|', drops empty pieces and parses each piece as uint, so "101||102"
    /// gives [101, 102]. The cache is assigned before parsing, so if uint.Parse throws, later reads
    /// return the partly filled list.
    /// </summary>
    public List<uint> CoinId
    {
        get
        {
            if (coinId == null)
            {
                coinId = new List<uint>();
                string[] strArr = f_CoinItem.Split (new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strArr.Length; i++)
                {
                    coinId.Add(uint.Parse(strArr[i]));
                }
            }
            return coinId;
        }
    }
    /// <summary>
    /// Same parsing as CoinId, applied to f_FuncID.
    /// </summary>
    public List<uint> OpenActivityId
    {
        get
        {
            if (openActivityId == null)
            {
                openActivityId = new List<uint>();
                string[] strArr = f_FuncID.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strArr.Length; i++)
                {
                    openActivityId.Add(uint.Parse(strArr[i]));
                }
            }
            return openActivityId;
        }
    }
    /// <summary>
    /// Same parsing as CoinId, applied to f_Shop1Sort.
    /// </summary>
    public List<uint> IdIndex
    {
        get
        {
            if (idIndex == null)
            {
                idIndex = new List<uint>();
                string[] strArr = f_Shop1Sort.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strArr.Length; i++)
                {
                    idIndex.Add(uint.Parse(strArr[i]));
                }
            }
            return idIndex;
        }
    }
    /// <summary>
    /// Splits the localized f_ShopName1 on '|' and keeps empty pieces, so "A||B" gives ["A", "",
    /// "B"]. The list is cached on first read, so a later language change does not update it.
    /// </summary>
    public List<string> GetItemShopNameList
    {
        get
        {
            if (getItemShopNameList == null)
            {
                getItemShopNameList = new List<string>();
                string[] strings = f_ShopName1.Split('|');
                for (int i = 0, depth = strings.Length; i < depth; ++i)
                {
                    getItemShopNameList.Add(strings[i]);
                }
            }
            return getItemShopNameList;
        }
    }
	[NonSerialized]
	List<uint> idIndex;
	[NonSerialized]
	List<uint> coinId;
}

public class Config_t_ShoppingStreet : ScriptableObject
{
    Dictionary<uint, Item_t_ShoppingStreet> m_configDic;

    /// <summary>
    /// Built once from Array on first access, and a later row with the same f_ID replaces an
    /// earlier one. Array must be set before this runs, and later edits to Array are not picked up.
    /// </summary>
    public Dictionary<uint, Item_t_ShoppingStreet> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_ShoppingStreet>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Returns null for an unknown key; the first call triggers the build of configDic.
    /// </summary>
    public Item_t_ShoppingStreet GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
	public Item_t_ShoppingStreet[] Array = null;
    public static Config_t_ShoppingStreet Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_ShoppingStreet.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_ShoppingStreet;
            bundle.Release();
        });
    }
}
