/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_fishing : ScriptableObject {
    private Dictionary<uint, Item_t_fishing> m_configDic;
    /// <summary>
    /// Keyed by f_Second and built from Array on first read; rows that share an f_Second value keep
    /// only the later one. There is no null-returning lookup here, so indexing configDic with a
    /// missing key throws KeyNotFoundException, while ContainsKey or TryGetValue avoids that.
    /// </summary>
    public Dictionary<uint, Item_t_fishing> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_fishing>();
                foreach (Item_t_fishing item in Array)
                {
                    m_configDic[item.f_Second] = item;
                }
            }
            return m_configDic;
        }
    }

	public Item_t_fishing[] Array;

    public static Config_t_fishing Singleton { get; private set; }    

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_fishing.u");
        // Singleton is null until this callback assigns it.
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_fishing;
            item.Release();
        });
    }
} //Config_t_fishing
