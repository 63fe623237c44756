/*
 * Loads the achievement reward table, keyed by point threshold, and finds the next reward
 * threshold above a given point total. Singleton is assigned only when the asynchronous load in
 * LoadFromBundle completes.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa.Network.Utility;
using HybridCLR;
using UnityEngine.UI;

public class Config_t_achievement_reward : ScriptableObject
{
    Dictionary<uint, Item_t_achievement_reward> m_configDic;

    public static Config_t_achievement_reward Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_achievement_reward> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_achievement_reward>();
                foreach(var item in Array)
                {
                    m_configDic[item.f_Points] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_achievement_reward[] Array;


    public Item_t_achievement_reward GetConfig(uint id)
    {

        if (configDic.ContainsKey(id))
        {
            return configDic[id];
        }
        return null;
    }

    public uint GetNextRewardPoints(uint lastPoint)
    {
        // Scans Array in stored order and returns the first f_Points greater than lastPoint, or 0
        // when there is none. This is the next threshold only when Array is sorted ascending: with
        // rows 100, 200, 300 and lastPoint 150 it returns 200, and with lastPoint 300 it returns
        // 0.
        for (int i = 0; i < Array.Length; i++)
        {
            if(Array[i].f_Points > lastPoint)
            {
                return Array[i].f_Points;
            }
        }

        return 0;

    }
    public static void Init()
    {
        LoadFromBundle();
    }
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_achievement_reward.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_achievement_reward;
            tmp.Release();
        });
    }

}
