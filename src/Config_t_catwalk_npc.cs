/*
 * Holds the t_catwalk_npc rows and builds two lazy indexes over Array: one by f_Index and one
 * grouping rows by f_Sex. GetConfigListBySex converts a Sex_Type into the grouping key. It returns
 * the stored list itself, so callers share it with the cache.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

public class Config_t_catwalk_npc : ScriptableObject
{
    Dictionary<uint, Item_t_catwalk_npc> m_configDic;
    Dictionary<uint, List<Item_t_catwalk_npc>> m_configSexDic;

    public Dictionary<uint, Item_t_catwalk_npc> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_catwalk_npc>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_Index] = item;
                }
            }
            return m_configDic;
        }
    }

    public Dictionary<uint, List<Item_t_catwalk_npc>> configSexDic
    {
        get
        {
            if (m_configSexDic == null)
            {
                m_configSexDic = new Dictionary<uint, List<Item_t_catwalk_npc>>();
                foreach (var item in Array)
                {
                    // Each sex key gets its list the first time it appears, and rows keep their
                    // Array order within it.
                    if (!m_configSexDic.ContainsKey(item.f_Sex))
                    {
                        m_configSexDic[item.f_Sex] = new List<Item_t_catwalk_npc>();
                    }
                    m_configSexDic[item.f_Sex].Add(item);
                }
            }
            return m_configSexDic;
        }
    }

    public Item_t_catwalk_npc[] Array;

    public Item_t_catwalk_npc GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public List<Item_t_catwalk_npc> GetConfigListBySex(Sex_Type sex)
    {
        // The enum is converted to byte before widening to uint, the key type of configSexDic.
        uint sxKey = (byte)sex;
        if (configSexDic.ContainsKey(sxKey))
        {
            return configSexDic[sxKey];
        }
        // Returns null, not an empty list, when no row has that sex.
        return null;
    }

    #region InitMethod
    public static Config_t_catwalk_npc Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_catwalk_npc.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_catwalk_npc;
            item.Release();
        });
    }
    #endregion
}
