/*
 * Holds the t_beautify_card rows, indexes them by f_Index on first use, and answers lookups by
 * key, by setting category and by exchange id. GetType turns the numeric f_Type into an
 * EBeautifySetting. GetMergeCard and GetMergeCardByExchangeId both filter the indexed rows. The
 * first caches its result after the first call, while the second refills one shared list on every
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

public class Config_t_beautify_card : ScriptableObject
{
    Dictionary<uint, Item_t_beautify_card> m_configDic;
    [NonSerialized]
    List<Item_t_beautify_card> m_MergeCard;
    /// <summary>
    /// This is the reused buffer for GetMergeCardByExchangeId. It is kept out of serialization, so
    /// it is only the runtime list created here.
    /// </summary>
    [NonSerialized]
    List<Item_t_beautify_card> m_MergeCardList = new List<Item_t_beautify_card>();
   
    public Dictionary<uint, Item_t_beautify_card> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_beautify_card>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_Index] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_beautify_card[] Array;
    public Item_t_beautify_card GetConfig(uint key)
    {
        // Returns null rather than throwing when the key is absent.
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public EBeautifySetting GetType(Item_t_beautify_card item)
    {
        switch (item.f_Type)
        {
            case 0:
                return EBeautifySetting.CardUp;
            case 1:
                return EBeautifySetting.CardDown;
            case 2:
                return EBeautifySetting.CardSide;
            case 3:
                return EBeautifySetting.CardFrame;
            case 4:
                return EBeautifySetting.CardBackground;
            case 5:
                return EBeautifySetting.CardMerge;
            // Any f_Type outside 0 to 5 maps to Max; for example, 7 gives Max.
            default:
                return EBeautifySetting.Max;
        }
    }

    public List<Item_t_beautify_card> GetMergeCard()
    {
        // The list is filled with type 5 rows on the first call only, in dictionary enumeration
        // order. Every later call returns that same list, so a caller that edits it changes the
        // cache.
        if (m_MergeCard == null)
        {
            m_MergeCard = new List<Item_t_beautify_card>();
            foreach (var item in configDic)
            {
                if (item.Value.f_Type ==5)
                {
                    m_MergeCard.Add(item.Value);
                }
            }
            return m_MergeCard;
        }
        return m_MergeCard;
    }
    public List<Item_t_beautify_card> GetMergeCardByExchangeId(ushort exchangeId)
    {
        // The list is cleared and refilled on each call, so a list returned earlier changes under
        // its holder the next time this runs.
        m_MergeCardList.Clear();
        foreach (var item in configDic)
        {
            if (item.Value.f_Exchange==exchangeId)
            {
                m_MergeCardList.Add(item.Value);
            }
        }
        return m_MergeCardList;
    }

    #region InitMethod
    public static Config_t_beautify_card Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_beautify_card.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_beautify_card;
            item.Release();
        });
    }
    #endregion
}
