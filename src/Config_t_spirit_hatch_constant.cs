/*
 * Loads the hatch constant table into Singleton and serves rows by pool ID through a dictionary
 * built from Array on first use.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
public class Config_t_spirit_hatch_constant : ScriptableObject
{
    public static Config_t_spirit_hatch_constant Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_hatch_constant> m_configDic;

    public Dictionary<uint, Item_t_spirit_hatch_constant> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_hatch_constant>();
                foreach (var temp in Array)
                {
                    // Rows are keyed by f_HatchPoolID; a later row with the same pool ID replaces
                    // the earlier one.
                    m_configDic[temp.f_HatchPoolID] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_hatch_constant[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_hatch_constant.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_hatch_constant;
            item.Release();
        });
    }


    /// <summary>
    /// The argument is matched against f_HatchPoolID, not f_HatchID, despite its name.
    /// </summary>
    public Item_t_spirit_hatch_constant GetConfig(uint hatchID)
    {
        if (configDic.ContainsKey(hatchID))
        {
            return configDic[hatchID];
        }
        return null;
    }
}
