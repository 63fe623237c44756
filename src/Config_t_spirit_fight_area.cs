/*
 * Indexes spirit fight area rows by f_AreaNum. From that index it builds a second lazy map from
 * each area number to the opening times parsed out of f_OpenTime. Both maps are built once, on
 * first access. Singleton is set by the bundle load callback started from Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class Config_t_spirit_fight_area : ScriptableObject
{
    Dictionary<uint, Item_t_spirit_fight_area> m_configDic;

    public Dictionary<uint, Item_t_spirit_fight_area> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_fight_area>();
                foreach (Item_t_spirit_fight_area item in Array)
                {
                    m_configDic[item.f_AreaNum] = item;
                }
            }
            return m_configDic;
        }
    }

    // 将配置表中的string型转为List<byte>型
    Dictionary<uint, List<byte>> m_listOpenTime;
    /// <summary>
    /// Splits f_OpenTime on '|', keeps empty pieces and parses each with byte.Parse, so "8|12|20"
    /// gives [8, 12, 20]. An empty piece or a value above 255 throws. Reading this also builds
    /// configDic first.
    /// </summary>
    Dictionary<uint, List<byte>> listOpenTime
    {
        get
        {
            if (m_listOpenTime == null)
            {
                m_listOpenTime = new Dictionary<uint, List<byte>>();

                foreach (KeyValuePair<uint, Item_t_spirit_fight_area> kv in configDic)
                {
                    List<byte> openTimeList = new List<byte>();
                    string[] strArr = kv.Value.f_OpenTime.Split('|');
                    for (int j = 0, depth = strArr.Length; j < depth; j++)
                    {
                        openTimeList.Add(byte.Parse(strArr[j]));
                    }

                    m_listOpenTime[kv.Key] = openTimeList;
                }
            }

            return m_listOpenTime;
        }
    }

    /// <summary>
    /// Returns null when areaNum has no row.
    /// </summary>
    public Item_t_spirit_fight_area GetConfig(uint areaNum)
    {
        if (!configDic.ContainsKey(areaNum))
        {
            return null;
        }
        return configDic[areaNum];
    }

    public Item_t_spirit_fight_area[] Array = null;

    public static Config_t_spirit_fight_area Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_spirit_fight_area.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_spirit_fight_area;
            bundle.Release();
        });
    }
}
