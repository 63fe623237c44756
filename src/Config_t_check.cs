/*
 * Holds the t_check rows and indexes them by f_Days on the first read of configDic. GetConfig
 * returns null for a day count with no row. Singleton is assigned only in the bundle load
 * callback, so it is null until that callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_check : ScriptableObject
{
    Dictionary<uint, Item_t_check> m_configDic;

    public Dictionary<uint, Item_t_check> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_check>();
                foreach (var item in Array)
                {
                    // A duplicate f_Days value keeps the last row in Array.
                    m_configDic[item.f_Days] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_check[] Array;

    public Item_t_check GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }


    #region InitMethod
    public static Config_t_check Singleton
    {
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_check.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_check;
            item.Release();
        });
    }
    #endregion
}
