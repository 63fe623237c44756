/*
 * Defines a sundry row, which holds a key, a '|' separated value string, a currency type and a
 * localized tip. Also defines the table that loads such rows from an asset bundle into Singleton
 * and finds them by f_SundryID.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


/// 
/// config
/// 
[Serializable]
public class Item_t_sundry
{
    public uint f_SundryID;
    public string f_Value;
    [NonSerialized]
    private List<uint> priceList;
    public List<uint> PriceList
    {
        get
        {
            // The list is parsed once on first read and cached. The split keeps empty entries, so
            // f_Value must be non-empty with a valid uint between every '|', or uint.Parse throws.
            if (priceList == null)
            {
                priceList = new List<uint>();
                foreach(var subStr in f_Value.Split('|'))
                {
                    priceList.Add(uint.Parse(subStr));
                }
            }
            return priceList;
        }
    }
    public ushort f_CurrencyType;
    public string f_tips_old;

    public string f_tips
    {
        get
        {
            // The stored key is localized on each read, and nothing is cached.
            return Localization.Get(f_tips_old);            
        }
    }
    public string f_ClassName;
    public string f_ClassNameType;
}

//@CodeExpEnd

public class Config_t_sundry : UnityEngine.ScriptableObject
{
	
    private Dictionary<uint, Item_t_sundry> m_configDic;
    public Dictionary<uint, Item_t_sundry> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_sundry>();
                foreach(var value in Array)
                {
                    // The dictionary is built from Array on first access, and a repeated
                    // f_SundryID keeps the last row.
                    m_configDic[value.f_SundryID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_sundry GetConfig(uint key)
    {
        if(configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

	public  Item_t_sundry[] Array;


    public static Config_t_sundry Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_sundry.u");
		loading.Load(() => 
		{
			
                // Singleton is set only by the asynchronous load callback and is null before it
                // runs.
                Singleton = loading.AssetObj as Config_t_sundry;
                loading.Release();

					}
		);
	}
}
