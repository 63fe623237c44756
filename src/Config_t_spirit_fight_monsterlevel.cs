/*
 * Loads the per-level monster table into Singleton and answers lookups by spirit ID and level. It
 * uses a two-level dictionary, spirit ID then level, built from Array on first use. The dictionary
 * is private, so GetConfig is the only way to read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_spirit_fight_monsterlevel : ScriptableObject
{
    public static Config_t_spirit_fight_monsterlevel Singleton { get; private set; }
    private Dictionary<uint, Dictionary<uint, Item_t_spirit_fight_monsterlevel>> m_configDic;

    private Dictionary<uint, Dictionary<uint, Item_t_spirit_fight_monsterlevel>> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Dictionary<uint, Item_t_spirit_fight_monsterlevel>>();
                foreach (var temp in Array)
                {
                    if (!m_configDic.ContainsKey(temp.f_SpiritID))
                    {
                        m_configDic.Add(temp.f_SpiritID, new Dictionary<uint, Item_t_spirit_fight_monsterlevel>());
                    }
                    // Only the first row for a given spirit and level is kept; later duplicates
                    // are ignored rather than replacing it or throwing.
                    if (!m_configDic[temp.f_SpiritID].ContainsKey(temp.f_Level))
                    {
                        m_configDic[temp.f_SpiritID].Add(temp.f_Level, temp);
                    }
                }

            }
            return m_configDic;
        }
    }
    public Item_t_spirit_fight_monsterlevel[] Array;

    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_fight_monsterlevel.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_fight_monsterlevel;
            item.Release();
        });
    }
    public Item_t_spirit_fight_monsterlevel GetConfig(uint spiritID, uint spiritLevel)
    {
        // Both keys must exist. A known spirit with a missing level is treated like an unknown
        // spirit: it is logged as an error and answered with null.
        if (configDic.ContainsKey(spiritID) && configDic[spiritID].ContainsKey(spiritLevel))
        {
            return configDic[spiritID][spiritLevel];
        }
        Debug.LogError(string.Format("<color=#00EAFF>t_spirit_fight_monsterlevel</color> not find f_SpiritID:{0},f_Level:{1}", spiritID, spiritLevel));
        return null;
    }
}
