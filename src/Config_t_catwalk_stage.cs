/*
 * Holds the t_catwalk_stage rows and indexes them by f_Stage_ID on the first read of configDic.
 * GetConfig returns null for an unknown key. Singleton is assigned only in the bundle load
 * callback, so it is null until that callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_catwalk_stage : ScriptableObject
{
    Dictionary<uint, Item_t_catwalk_stage> m_configDic;

    public Dictionary<uint, Item_t_catwalk_stage> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_catwalk_stage>();
                foreach (var item in Array)
                {
                    // A duplicate f_Stage_ID keeps the last row in Array.
                    m_configDic[item.f_Stage_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_catwalk_stage[] Array;

    public Item_t_catwalk_stage GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }


    #region InitMethod
    public static Config_t_catwalk_stage Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_catwalk_stage.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_catwalk_stage;
            item.Release();
        });
    }
    #endregion
}
