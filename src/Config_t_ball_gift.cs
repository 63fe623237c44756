/*
 * Loads ball gift rows from "data/t_ball_gift.u" into the static Singleton and indexes them by
 * f_RewardID on the first read of configDic. It then picks the gifts that apply at the current
 * server time. GetConfig returns null for an unknown reward id. GetCurGifts checks every row
 * against the clock held by ClientPlayer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;

public class Config_t_ball_gift : ScriptableObject
{
    Dictionary<uint, Item_t_ball_gift> m_configDic = null;

    public Item_t_ball_gift[] Array;

    public Dictionary<uint, Item_t_ball_gift> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_ball_gift>();
                foreach (Item_t_ball_gift config in Array)
                {
                    // A repeated f_RewardID keeps the later row.
                    m_configDic[config.f_RewardID] = config;
                }
            }

            return m_configDic;
        }
    }

    public Item_t_ball_gift GetConfig(uint rewardID)
    {
        if (!configDic.ContainsKey(rewardID))
        {
            return null;
        }
        return configDic[rewardID];
    }

    public List<Item_t_ball_gift> GetCurGifts()
    {
        // Server time, not the device clock, decides which timed gifts are active.
        DateTime curServerTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
        List<Item_t_ball_gift> countDownGifts = new List<Item_t_ball_gift>();
        List<Item_t_ball_gift> unLimitGifts = new List<Item_t_ball_gift>();
        foreach (var item in configDic)
        {
            // A row with an empty f_RewardTIme has no time window and serves only as a fallback.
            if (string.IsNullOrEmpty(item.Value.f_RewardTIme))
            {
                unLimitGifts.Add(item.Value);
                continue;
            }
            // Both bounds go through DateTime.Parse, so a timed row needs parseable start and end
            // strings or this throws FormatException.
            DateTime start = DateTime.Parse(item.Value.f_RewardStartTIme);
            DateTime end = DateTime.Parse(item.Value.f_RewardEndTIme);
            if (curServerTime >= start && curServerTime <= end)
            {
                countDownGifts.Add(item.Value);
            }
        }
        // Any active timed gift hides all untimed ones. With gift A inside its window and gift B
        // untimed, only [A] is returned; if no window holds the current time, [B] is returned.
        if (countDownGifts.Count > 0 )
        {
            return countDownGifts;
        }
        return unLimitGifts;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_ball_gift.u");
        config_Item.Load(()
            =>
        {
            Singleton = config_Item.AssetObj as Config_t_ball_gift;
            config_Item.Release();
        });
    }

    public static Config_t_ball_gift Singleton { get; private set; }
}
