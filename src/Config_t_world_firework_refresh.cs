/*
 * Loads the world firework refresh table into Singleton from an asset bundle, and on the first
 * configDic read indexes the rows by f_Index for GetFirework.
 */
#pragma warning disable
using UnityEngine;
using System.Collections.Generic;
public class Config_t_world_firework_refresh: ScriptableObject
{
    public Item_t_world_firework_refresh[] Array;

    private Dictionary<uint, Item_t_world_firework_refresh> m_configDic;
    public Dictionary<uint, Item_t_world_firework_refresh> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_world_firework_refresh>();
                foreach (var config in Array)
                {
                    // Add throws ArgumentException on a repeated f_Index. Because m_configDic is
                    // already assigned at that point, later reads return the partly filled
                    // dictionary.
                    m_configDic.Add(config.f_Index, config);
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Returns null for an unknown index rather than throwing.
    /// </summary>
    public Item_t_world_firework_refresh GetFirework(uint index)
    {
        if(!configDic.ContainsKey( index ))
        {
            return null;
        }

        return configDic[index];
    }

    public static Config_t_world_firework_refresh Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_world_firework_refresh.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_world_firework_refresh;
            asset.Release();
			
        });
    }
}
