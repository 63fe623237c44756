/*
 * Loads the spirit medicament table into Singleton and serves rows either by item ID or as a full
 * list. Both go through a dictionary built from Array on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_spirit_medicament : ScriptableObject
{
    public static Config_t_spirit_medicament Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_medicament> m_configDic;

    public Dictionary<uint, Item_t_spirit_medicament> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_medicament>();
                foreach (var temp in Array)
                {
                    // Rows are keyed by f_ItemID. A later row with the same ID replaces the
                    // earlier one, so GetAllList holds one row per ID.
                    m_configDic[temp.f_ItemID] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_medicament[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_medicament.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_medicament;
            item.Release();
        });
    }

    public Item_t_spirit_medicament GetConfig(uint itemID)
    {
        if (configDic.ContainsKey(itemID))
        {
            return configDic[itemID];
        }
        return null;
    }

    /// <summary>
    /// 获得药剂列表
    /// </summary>
    public List<Item_t_spirit_medicament> GetAllList()
    {
        // Returns a new list on each call, so callers can reorder or trim it without touching
        // configDic. The order is the dictionary's enumeration order.
        return new List<Item_t_spirit_medicament>(configDic.Values);
    }
}
