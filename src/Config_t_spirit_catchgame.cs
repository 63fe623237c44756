/*
 * Holds per-spirit catch minigame rows, keyed by f_SpiritID in a dictionary built from Array on
 * first use. f_SpiritName resolves f_SpiritName_old through Localization on each read. Init starts
 * a bundle load whose callback sets Singleton and releases the bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
  
[Serializable]

public class Item_t_spirit_catchgame
{
	public uint f_SpiritID ;
	public string f_SpiritName_old ;
    public string f_SpiritName
    {
        get { return Localization.Get(f_SpiritName_old); }
    }
	public uint f_TimeLimit ;
	public float f_Speed ;
	public uint f_Range ;
	public uint f_PerProb ;
	public uint f_GoodProb ;
	public string f_OpenTimePeriod ;
	public ushort f_CoverageType ;
	public string f_SpecialCatchTime ;
	public uint f_SpecialCatchSpeed ;
	public uint f_SpecialCatchRange ;
}

public class Config_t_spirit_catchgame : ScriptableObject
{
    Dictionary<uint, Item_t_spirit_catchgame> m_configDic;

    /// <summary>
    /// Only one row per f_SpiritID is kept, so a second row for the same spirit replaces the first.
    /// </summary>
    public Dictionary<uint, Item_t_spirit_catchgame> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_catchgame>();
                foreach (Item_t_spirit_catchgame item in Array)
                {
                    m_configDic[item.f_SpiritID] = item;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// The hatchID argument is matched against f_SpiritID keys; returns null when no row has it.
    /// </summary>
    public Item_t_spirit_catchgame GetConfig(uint hatchID)
    {
        if (configDic.ContainsKey(hatchID))
        {
            return configDic[hatchID];
        }
        return null;
    }
    
	public Item_t_spirit_catchgame[] Array = null;
    public static Config_t_spirit_catchgame Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_spirit_catchgame.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_spirit_catchgame;
            bundle.Release();
        });
    }
}
