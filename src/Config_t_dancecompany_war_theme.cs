/*
 * Loads the war theme table into Singleton and maps f_ThemeId to rows. The dictionary has no
 * access modifier, so it is private, and GetConfig is the only public way in. The map is built on
 * first use, and an unknown ID returns null.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_dancecompany_war_theme : ScriptableObject
{
    public static Config_t_dancecompany_war_theme Singleton { get; private set; }

    private Dictionary<uint, Item_t_dancecompany_war_theme> m_configDic;
    public Item_t_dancecompany_war_theme[] Array;
    
    /// <summary>
    /// Created once from Array; later edits to Array are not reflected.
    /// </summary>
    Dictionary<uint, Item_t_dancecompany_war_theme> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_dancecompany_war_theme>();
                foreach (var t in Array)
                {
                    // A duplicate f_ThemeId replaces the previous row without error.
                    m_configDic[t.f_ThemeId] = t;
                }
            }

            return m_configDic;
        }
    }

    public Item_t_dancecompany_war_theme GetConfig(uint id)
    {
        return configDic.ContainsKey(id) ? configDic[id] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dancecompany_war_theme.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dancecompany_war_theme;
            item.Release();
        });
    }

}
