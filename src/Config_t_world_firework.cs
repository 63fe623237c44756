/*
 * Loads the world firework table from an asset bundle into Singleton, and on first access maps its
 * rows by firework ID so GetConfig can look them up. Singleton stays null until the load callback
 * runs, so Init has to be called and finish before any lookup.
 */
#pragma warning disable
using UnityEngine;
using System.Collections.Generic;
public class Config_t_world_firework: ScriptableObject
{
    public Item_t_world_firework[] Array;

    /// <summary>
    /// Excluded from serialization so the cache is rebuilt from Array rather than stored in the
    /// asset.
    /// </summary>
    [System.NonSerialized]
    private Dictionary<uint, Item_t_world_firework> m_configDic;
    public Dictionary<uint, Item_t_world_firework> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_world_firework>();
                foreach (var config in Array)
                {
                    m_configDic[ config.f_FireworkID ] = config;

                }
            }
            return m_configDic;
        }
    }

    public Item_t_world_firework GetConfig( uint id )
    {
        if (configDic.ContainsKey( id ))
        {
            return configDic[ id ];
        }
        return null;
    }

    public static Config_t_world_firework Singleton { get; private set; }

    //------------------全局-------------------
    public static uint BigBoxID = 5;

    /// <summary>
    /// These are plain static fields set in code, not read from the asset.
    /// </summary>
    public static uint SmallBoxID = 4;

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_world_firework.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_world_firework;
            asset.Release();
			
        });
    }
}
