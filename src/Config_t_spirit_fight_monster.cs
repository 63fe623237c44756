/*
 * Loads the spirit fight monster table from its asset bundle into Singleton and serves lookups by
 * spirit ID through a dictionary built from Array on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_spirit_fight_monster : ScriptableObject
{
    public static Config_t_spirit_fight_monster Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_fight_monster> m_configDic;

    public Dictionary<uint, Item_t_spirit_fight_monster> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_fight_monster>();
                foreach (var temp in Array)
                {
                    // The indexer lets a later row with the same f_SpiritID replace an earlier one
                    // instead of throwing.
                    m_configDic[temp.f_SpiritID] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_fight_monster[] Array;

    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_fight_monster.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_fight_monster;
            item.Release();
        });
    }


    public Item_t_spirit_fight_monster GetConfig(uint spiritID)
    {
        if (!configDic.ContainsKey(spiritID))
        {
            // Unknown IDs return null without logging, unlike the chapter table.
            return null;
        }
        return configDic[spiritID];
    }
}
