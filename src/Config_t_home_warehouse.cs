/*
 * Defines the warehouse item rows and their table, keyed by f_ItemID. A row turns its
 * f_Sale_income string into a cached RewardItemElem on first read, and it localizes its name and
 * gain path on every read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
[Serializable]
public class Item_t_home_warehouse
{
    /// <summary>
    /// NonSerialized keeps the parsed value out of the asset, so it is rebuilt after loading.
    /// </summary>
    [NonSerialized]
    private RewardItemElem sale_income = null;
    public RewardItemElem Sale_income
    {
        get
        {
            // f_Sale_income is "id,count,m_nMatune", e.g. "2,500,0" gives item 2 with count 500.
            // An empty string leaves the element as freshly constructed, and a string with one or
            // two fields throws IndexOutOfRangeException.
            if (sale_income == null)
            {
                sale_income = new RewardItemElem();
                string[] items = f_Sale_income.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < items.Length; ++i)
                {
                    sale_income.m_nItemID =uint.Parse( items[0]);
                    sale_income.m_nCount = uint.Parse(items[1]);
                    sale_income.m_nMatune =int.Parse( items[2]);
                }
            }
            return sale_income;
        }
    }
	public UInt32 f_Order_ID;
	public UInt32 f_ItemID;
	public string f_ItemName_old;
	public UInt32 f_type;
	public UInt32 f_Grade;
    public UInt32 f_Sale_switch;
    public string f_Sale_income;
    public UInt16 f_Sale_type;
    public string f_GainPath_old;
    public string f_ItemName
    {
        get
        {
            return Localization.Get(f_ItemName_old);
        }
    }
    public string f_GainPath
    {
        get
        {
            return Localization.Get(f_GainPath_old);
        }
    }
}
public class Config_t_home_warehouse : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_warehouse> m_configDic = null;
	public Dictionary<UInt32, Item_t_home_warehouse> configDic
	{
		get
		{
            // Built once from Array. A later row with the same f_ItemID overwrites the earlier
            // one, and f_Order_ID plays no part in the key.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<UInt32, Item_t_home_warehouse>();

                foreach (var var in Array)
                {
                    m_configDic[var.f_ItemID] = var;
                }
            }

            return m_configDic;
		}
	}
    public Item_t_home_warehouse GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

	public Item_t_home_warehouse[] Array;

	public static Config_t_home_warehouse Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_warehouse.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_warehouse;
			loadItem.Release();
		});
    }
}
