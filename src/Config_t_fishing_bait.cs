/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_fishing_bait : ScriptableObject {
    private Dictionary<uint, Item_t_fishing_bait> m_configDic;
    /// <summary>
    /// Keyed by f_BaitID and built from Array on first read, with the later row winning on a
    /// repeated ID.
    /// </summary>
    public Dictionary<uint, Item_t_fishing_bait> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_fishing_bait>();
                foreach (Item_t_fishing_bait item in Array)
                {
                    m_configDic[item.f_BaitID] = item;                  
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Marked non-serialized so the list is never written into the asset; it starts null at
    /// runtime.
    /// </summary>
    [NonSerialized]
    private List<Item_t_fishing_bait> m_AllFishingBait;

    /// <summary>
    /// The cached list is shared by every caller, so edits made through it show up in all later
    /// reads; its order follows the dictionary's enumeration.
    /// </summary>
    public List<Item_t_fishing_bait> AllFishingBait
    {
        get
        {
            // Built once from every entry in configDic and cached for every
            // later read.
            if (m_AllFishingBait == null)
            {
                m_AllFishingBait = new List<Item_t_fishing_bait>();
                foreach (var pair in configDic)
                {
                    m_AllFishingBait.Add(pair.Value);
                }
            }
            return m_AllFishingBait;
        }
    }

	public Item_t_fishing_bait[] Array;

    public static Config_t_fishing_bait Singleton { get; private set; }    

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_fishing_bait.u");
        // Singleton is assigned only inside this callback, so it stays null until the callback
        // runs; the as-cast gives null if the loaded object is another type.
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_fishing_bait;
            item.Release();
        });
    }
} //Config_t_fishing_bait
