/*
 * Defines the yacht rule row, whose rule text is localized, and the table that loads it into
 * Singleton. The table maps rows by f_RuleID on the first read of configDic, and GetConfig returns
 * null for an unknown ID.
 */
#pragma warning disable
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class Item_t_yachtrule
{
    public uint f_RuleID;
    public string f_Rule_old;
    public string f_Rule {
        get
        {
            return Localization.Get( f_Rule_old );
        }
    }
    /// <summary>
    /// Gives the same result as reading f_Rule, so each call does a Localization.Get lookup.
    /// </summary>
    public string GetContent() {
        return f_Rule;
    }
}
public class Config_t_yachtrule: ScriptableObject
{
    public Item_t_yachtrule[] Array;

    private Dictionary<uint, Item_t_yachtrule> m_configDic;
    public Dictionary<uint, Item_t_yachtrule> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_yachtrule>();
                foreach (var config in Array)
                {
                    // This uses indexer assignment, so a repeated f_RuleID keeps the last row
                    // instead of throwing.
                    m_configDic[ config.f_RuleID ] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_yachtrule GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static Config_t_yachtrule Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_yachtrule.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_yachtrule;
            asset.Release();
			
        });
    }
}
