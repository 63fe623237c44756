/*Client Config*/
using System;
using System.Collections.Generic;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using UnityEngine;

public class Config_t_equip_score_constant : ScriptableObject {
    private Dictionary<uint, Item_t_equip_score_constant> m_configDic;

    public Dictionary<uint, Item_t_equip_score_constant> configDic
    {
        get
        {
            // Rows are keyed by f_Rarity; a repeated rarity keeps the later row.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_equip_score_constant>();
                foreach (Item_t_equip_score_constant item in Array)
                {
                    m_configDic[item.f_Rarity] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_equip_score_constant GetConfig(uint rate)
    {
        if (configDic.ContainsKey(rate))
        {
            return configDic[rate];
        }
        return null;
    }

    /// <summary>
    /// Parses f_Score again on every call with GameHelper.ParseUIntArray and picks the value at
    /// zero-based position star. Example: if the parse gives 10, 20, 30, star 1 returns 20. An
    /// unknown rarity returns 0, and a star past the last parsed value throws.
    /// </summary>
    public uint GetConfigRate(uint rate, byte star)
    {
        if (configDic.ContainsKey(rate))
        {
            return GameHelper.ParseUIntArray(configDic[rate].f_Score)[star];
        }
        return 0;
    }

    public Item_t_equip_score_constant[] Array;

    public static Config_t_equip_score_constant Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_equip_score_constant.u");
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_equip_score_constant;
            item.Release();
        });
    }
} //Config_t_equip_score_constant
