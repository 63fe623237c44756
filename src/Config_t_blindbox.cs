/*
 * Holds the t_blindbox rows, indexed by f_BlindBoxStyleID on first use, and filters them by
 * series. Each filter clears and refills its own shared list. So GetListCurrSeriesItem and
 * GetCurrItem do not overwrite each other, but a second call to the same method replaces what the
 * first one returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_blindbox : ScriptableObject
{
    Dictionary<uint, Item_t_blindbox> m_configDic;
    [System.NonSerialized]
    List<Item_t_blindbox> _ListCurrSeriesItem = new List<Item_t_blindbox>();//配置数据筛选
    [System.NonSerialized]
    List<Item_t_blindbox> _ListCurrItem = new List<Item_t_blindbox>();

    public Dictionary<uint, Item_t_blindbox> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_blindbox>();
                foreach (var item in Array)
                {
                    // A later row with the same style id replaces an earlier one.
                    m_configDic[item.f_BlindBoxStyleID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_blindbox[] Array;
    public Item_t_blindbox GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        // Returns null, not an exception, for an unknown key.
        return null;
    }


    /// <summary>
    /// 获取当前系列所以盲盒的item
    /// </summary>
    /// <param name="seriesID"></param>
    /// <returns></returns>
    public List<Item_t_blindbox> GetListCurrSeriesItem(uint seriesID)
    {
        _ListCurrSeriesItem.Clear();
        foreach (var item in configDic.Values)
        {
            if (seriesID == item.f_SeriesID)
            {
                _ListCurrSeriesItem.Add(item);
            }
        }
        return _ListCurrSeriesItem;
    }

    /// <summary>
    /// 根据系列ID筛选数据，只保留隐藏概率为0的数据
    /// </summary>
    /// <param name="seriesID"></param>
    /// <returns></returns>
    public List<Item_t_blindbox> GetCurrItem(uint seriesID)
    {
        _ListCurrItem.Clear();
        foreach (var item in configDic.Values)
        {
            // Both conditions must hold, so a row of the series with a nonzero f_HideProbability
            // is left out.
            if (seriesID == item.f_SeriesID && item.f_HideProbability == 0)
            {
                _ListCurrItem.Add(item);
            }
        }
        return _ListCurrItem;
    }
    #region InitMethod
    public static Config_t_blindbox Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_blindbox.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_blindbox;
            item.Release();
        });
    }
    #endregion
}
