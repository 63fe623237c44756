/*
 * Loads baby language rows from "data/t_baby_language.u" into the static Singleton and keys them
 * by f_ID on the first read of configDic. It also exposes count, which is derived from the size of
 * that dictionary and cached in m_count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_baby_language : ScriptableObject
{
    Dictionary<uint, Item_t_baby_language> m_configDic = null;
    int m_count = 0;
    public Item_t_baby_language[] Array;
    public Dictionary<uint, Item_t_baby_language> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_baby_language>();
                foreach (var config in Array)
                {
                    // A repeated f_ID keeps the later row, which also lowers count.
                    m_configDic[config.f_ID] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_baby_language GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public int count
    {
        get
        {
            // Zero means "not yet computed," so a one-row table gives 0 and recomputes on every
            // read. With 5 rows, count is 4. An empty table caches -1.
            if (m_count == 0)
            {
                m_count = configDic.Count - 1;
            }
            return m_count;
        }
    }


    public static void Init()
    {
        LoadFromBundle();
    }

     static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_baby_language.u");
        config_Item.Load(()
            =>
        {
            Singleton = config_Item.AssetObj as Config_t_baby_language;
            config_Item.Release();
        });
    }

    public static Config_t_baby_language Singleton { get; private set; }
}
