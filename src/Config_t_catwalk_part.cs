/*
 * Holds the t_catwalk_part rows and indexes them by f_ItemID on the first read of configDic.
 * GetConfig returns null for an unknown key. Singleton is assigned only in the bundle load
 * callback, so it is null until that callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_catwalk_part : ScriptableObject
{
    Dictionary<uint, Item_t_catwalk_part> m_configDic;

    public Dictionary<uint, Item_t_catwalk_part> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_catwalk_part>();
                foreach (var item in Array)
                {
                    // A duplicate f_ItemID keeps the last row in Array.
                    m_configDic[item.f_ItemID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_catwalk_part[] Array;

    public Item_t_catwalk_part GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }


    #region InitMethod
    public static Config_t_catwalk_part Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_catwalk_part.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_catwalk_part;
            item.Release();
        });
    }
    #endregion
}
