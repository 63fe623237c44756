/*
 * Holds the fertilizer table loaded from an asset bundle and indexes it lazily by f_ItemID on
 * first access. GetConfig returns null for unknown IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//浇水形象表
public class Config_t_home_fertilizer : ScriptableObject
{
    private Dictionary<uint, Item_t_home_fertilizer> m_configDic;
    public Item_t_home_fertilizer[] Array;

    public Dictionary<uint, Item_t_home_fertilizer> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_home_fertilizer>();
                foreach (var item in Array)
                {
                    // A later row with the same f_ItemID replaces the earlier one, and the
                    // dictionary is built once, so later edits to Array are not reflected.
                    m_configDic[item.f_ItemID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_home_fertilizer GetConfig(uint key)
    {
        return configDic.ContainsKey(key) ? configDic[key] : null;
    }


    //--------------
    public static Config_t_home_fertilizer Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_home_fertilizer.u");
        asset.Load(() => { Singleton = asset.AssetObj as Config_t_home_fertilizer; asset.Release(); });
    }
}
