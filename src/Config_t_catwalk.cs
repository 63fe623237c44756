/*
 * Holds the t_catwalk rows and indexes them by f_Order_ID on the first read of configDic.
 * GetConfig returns null for an unknown key. Singleton is set only inside the bundle load
 * callback, so it stays null until that callback has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_catwalk : ScriptableObject
{
    Dictionary<uint, Item_t_catwalk> m_configDic;
    uint m_MaxActiveValue;//获取最大活跃度值

    public Dictionary<uint, Item_t_catwalk> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_catwalk>();
                foreach (var item in Array)
                {
                    // A duplicate f_Order_ID keeps the last row in Array.
                    m_configDic[item.f_Order_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_catwalk[] Array;

    public Item_t_catwalk GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }


    #region InitMethod
    public static Config_t_catwalk Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_catwalk.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_catwalk;
            item.Release();
        });
    }
    #endregion
}
