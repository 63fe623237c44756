/*
 * Defines one row of the seven-day fight activity table, pairing a day number with a quest ID and
 * separate final reward strings for male and female characters. It also loads the table into
 * Singleton from its bundle asynchronously. Rows are looked up by f_Days through a dictionary
 * built from Array on first access.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using HybridCLR;
using UnityEngine.UI;

[Serializable]
public class Item_t_activity_7day_fight
{
    public uint f_Days;
    public uint f_QuestID;
    public string f_FinalRewardMale;
    public string f_FinalRewardFemale;
}
public class Config_t_activity_7day_fight : ScriptableObject
{

    Dictionary<uint, Item_t_activity_7day_fight> m_configDic;

    public static Config_t_activity_7day_fight Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_7day_fight> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_7day_fight>();
                foreach (var item in Array)
                {
                    // Each day maps to one row; a repeated f_Days keeps only the last row.
                    m_configDic[item.f_Days] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_7day_fight[] Array;


    public Item_t_activity_7day_fight GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    public static void Init()
    {
        LoadFromBundle();
    }
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activity_7day_fight.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_7day_fight;
            tmp.Release();
        });
    }
}
