/*
 * Loads third-study rows from "data/t_baby_study3.u" into the static Singleton and looks them up
 * by f_AbilityLevel through a dictionary built on the first configDic read. GetConfig answers null
 * for unknown levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_baby_study3 : ScriptableObject
{
    Dictionary<uint, Item_t_baby_study3> m_configDic = null;
    public Item_t_baby_study3[] Array;
    public Dictionary<uint, Item_t_baby_study3> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_baby_study3>();
                foreach (var config in Array)
                {
                    // A duplicate level keeps the row that comes later in Array.
                    m_configDic[config.f_AbilityLevel] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_baby_study3 GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }


    public static void Init()
    {
        LoadFromBundle();
    }

     static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_baby_study3.u");
        config_Item.Load(()
            =>
        {
            // Singleton reads null before this runs and after a failed cast.
            Singleton = config_Item.AssetObj as Config_t_baby_study3;
            config_Item.Release();
        });
    }

    public static Config_t_baby_study3 Singleton { get; private set; }
}
