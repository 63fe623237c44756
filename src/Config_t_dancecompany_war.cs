/*
 * Loads the dance company war table into Singleton and looks up rows by f_WarID. The map is
 * private (it has no access modifier), so other code reaches rows only through GetConfig.
 * GetConfig builds the map on first use and returns null for an unknown ID.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dancecompany_war : ScriptableObject
{
    public static Config_t_dancecompany_war Singleton { get; private set; }

    private Dictionary<uint, Item_t_dancecompany_war> m_configDic;
    public Item_t_dancecompany_war[] Array;
    
    /// <summary>
    /// Lazily filled from Array; when f_WarID repeats, the last row overwrites the earlier ones.
    /// </summary>
    Dictionary<uint, Item_t_dancecompany_war> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_dancecompany_war>();
                foreach (var t in Array)
                {
                    m_configDic[t.f_WarID] = t;
                }
            }

            return m_configDic;
        }
    }

    public Item_t_dancecompany_war GetConfig(uint id)
    {
        return configDic.ContainsKey(id) ? configDic[id] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dancecompany_war.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dancecompany_war;
            item.Release();
        });
    }

}
