/*
 * Holds the t_cloth_scene rows and indexes them by f_ID on the first read of configDic. Singleton
 * is assigned only in the bundle load callback, so it is null until that callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_cloth_scene : ScriptableObject
{
    Dictionary<uint, Item_t_cloth_scene> m_configDic;

    public Dictionary<uint, Item_t_cloth_scene> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_cloth_scene>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_cloth_scene[] Array;
    public Item_t_cloth_scene GetConfig(uint key)
    {
        Item_t_cloth_scene item = null;
        // TryGetValue leaves item null for a missing key, so an unknown key gives null after a
        // single lookup.
        configDic.TryGetValue(key, out item);
        return item;
    }

    #region InitMethod
    public static Config_t_cloth_scene Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_cloth_scene.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_cloth_scene;
            item.Release();
        });
    }
    #endregion
}
