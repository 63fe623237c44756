/*
 * Loads the action card table keyed by f_id, reports whether a card is locked for the currently
 * carried baby, and lists the cards whose f_type is 2. The lookup dictionary is built from Array
 * on first access, and the f_type 2 list is filled once and then reused.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

//动作配置
public class Config_t_animation_card : ScriptableObject
{
    Dictionary<uint, Item_t_animation_card> m_configDic;

    List<Item_t_animation_card> m_AllMountCard = new List<Item_t_animation_card>();

    public static Config_t_animation_card Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_animation_card> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_animation_card>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_id] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_animation_card[] Array;


    public Item_t_animation_card GetConfig(uint id)
    {
        if (configDic.ContainsKey(id))
        {
            return configDic[id];
        }
        return null;
    }


    public static bool IsLockedBabyAction(Item_t_animation_card card)
    {
        // Fetches the carried baby from ClientBaby on each call and linearly searches its
        // lockedActionList for card.f_id, so both card and the carried baby must be non-null.
        var gbbaby = CSingleton<ClientData.ClientBaby>.Singleton.GetCarriedBaby();
        for (int i = 0; i < gbbaby.lockedActionList.Count; i++)
        {
            if (gbbaby.lockedActionList[i] == card.f_id)
            {
                return true;
            }
        }
        return false;
    }

    public List<Item_t_animation_card> GetAllMountCard()
    {
        // An empty list doubles as the not-yet-filled marker, so when no card has f_type 2 the
        // scan repeats on every call. Every caller receives the same list instance.
        if (m_AllMountCard.Count == 0)
        {
            foreach (var item in configDic)
            {
                if (item.Value.f_type == 2)
                {
                    m_AllMountCard.Add(item.Value);
                }
            }
        }
        return m_AllMountCard;
    }

    public static void Init()
    {        
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_animation_card.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_animation_card;
            tmp.Release();
        });
        
    }

}
