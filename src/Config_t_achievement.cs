/*
 * Holds the achievement table loaded from an asset bundle and answers lookups by achievement ID,
 * by type and by event type. Init starts an asynchronous load whose callback sets Singleton, so
 * Singleton stays null until that callback runs. Every query goes through configDic, which is
 * built once from Array on first use. The two list queries scan every entry and return a new list
 * on each call.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using HybridCLR;
using UnityEngine.UI;

public class Config_t_achievement : ScriptableObject
{
    Dictionary<uint, Item_t_achievement> m_configDic;

    public static Config_t_achievement Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_achievement> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_achievement>();
                foreach (var item in Array)
                {
                    // Keyed by f_AchieveID. When two rows share an ID, the later row in Array
                    // replaces the earlier one, so the dictionary can hold fewer entries than
                    // Array.
                    m_configDic[item.f_AchieveID] = item;
                }

            }

            return m_configDic;
        }
    }
    public Item_t_achievement[] Array;


    public Item_t_achievement GetConfig(uint activeValue)
    {
        if (configDic.ContainsKey(activeValue))
        {
            return configDic[activeValue];
        }
        return null;
    }

    public List<Item_t_achievement> GetAchievementListByType(uint typeIndex)
    {
        var achievementList = new List<Item_t_achievement>();
        foreach (var item in configDic)
        {
            if (item.Value.f_AchieveType == typeIndex)
            {
                achievementList.Add(item.Value);
            }
        }

        return achievementList;
    }

    public List<Item_t_achievement> GetAchievementListByEventType(uint eventType)
    {
        var achievementList = new List<Item_t_achievement>();
        achievementList.Clear();
        foreach (var item in configDic)
        {
            if (item.Value.f_AchieveEvent == eventType)
            {
                achievementList.Add(item.Value);
            }
        }

        return achievementList;
    }

    public static void Init()
    {        
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_achievement.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_achievement;
            tmp.Release();
        });
    }
}
