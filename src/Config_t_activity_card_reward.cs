/*
 * Loads the card reward table keyed by f_CardID and declares the card ID and card type enums used
 * with it. Lookups go through a dictionary built once from Array on first access, and unknown IDs
 * give null. Singleton is set when the asynchronous load completes.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class Config_t_activity_card_reward : ScriptableObject
{
    /// <summary>
    /// Members carry explicit, non-contiguous values: 1 to 5, then 10, 40, 50, 700, 710, 720, 1010
    /// and 1020. A new member therefore needs its own explicit number, and changing an existing
    /// value changes what any cast of it to uint yields.
    /// </summary>
    public enum EMonthCardId
    {

        CrystalMonthCard = 1,       //水晶卡
        MasonryMonthCard = 2,       //砖石卡
        PermanentCard = 3,      //爆分永久卡   
        CrystalSeasonCard = 4,      //水晶季卡
        CrystalWeekCard = 5,      //水晶周卡

        CrystalMonthReCard = 10,        //水晶卡二期
        CrystalSeasonReCard = 40,       //水晶季卡二期
        CrystalWeekReCard = 50,       //水晶周卡二期
        SubscribeWeekCard = 700,        //订阅周卡
        SubscribeMonthCard = 710,        //订阅月卡
        SubscribeSeasonCard = 720,        //订阅季卡
        DoubleCard = 1010,      //双倍卡
        TrialPeriodCard = 1020,     //尝鲜网络卡              10 周      
    }

    /// <summary>
    /// 卡种类型
    /// </summary>
    public enum EMonthCardType
    {
        /// <summary>
        /// None is 0 and the rest follow implicitly as 1 to 5, so inserting a member in the middle
        /// shifts the values of all members after it.
        /// </summary>
        None = 0,
        VirtualType,
        NormalType,
        ReBuyType,
        SubscribeType,
        RewardType
    }


    [NonSerialized]
    private Dictionary<uint, Item_t_activity_card_reward> m_configDic;

    public static Config_t_activity_card_reward Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_card_reward> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_card_reward>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_CardID] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_card_reward[] Array;


    public Item_t_activity_card_reward GetConfig(uint key)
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
        var tmp = new NormalAssetItem("data/t_activity_card_reward.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_card_reward;
            tmp.Release();
        });
    }

}
