/*
 * Holds the home seed table, which is loaded as a Unity asset, and looks its rows up by f_ItemID.
 * Init starts the asset load, and the load callback sets Singleton. The lookup dictionary is built
 * lazily from Array on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class Item_t_home_seed
{
	public UInt32 f_ItemID;
	public string f_Resource1;
	public string f_Resource2;
	public string f_Price;
	public UInt32 f_HomeLevelOfUnlock;
	public string f_Output;
	public uint f_MatureTime;
	public uint f_fertilizer;
}
public class Config_t_home_seed : ScriptableObject
{
    private Dictionary<UInt32, Item_t_home_seed> m_configDic = null;
    public Dictionary<UInt32, Item_t_home_seed> configDic
    {
        get
        {
            // Built once from Array. The indexer lets a later row with the same f_ItemID replace
            // an earlier one, and later edits to Array are not picked up.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<UInt32, Item_t_home_seed>();

                foreach (var var in Array)
                {
                    m_configDic[var.f_ItemID] = var;
                }
            }

            return m_configDic;
        }
    }

    public Item_t_home_seed GetConfig(UInt32 key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }

        return null;
    }

    public Item_t_home_seed[] Array;
    public static Config_t_home_seed Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static private void LoadFromBundle()
    {
        var loadItem = new Common.NormalAssetItem("data/t_home_seed.u");
        loadItem.Load(delegate
        {
            Singleton = loadItem.AssetObj as Config_t_home_seed;
            loadItem.Release();
        });
    }
}
